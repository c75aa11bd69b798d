// Stand-in for the Unity engine (UnityEngine): physics without collision detection — rigidbodies integrate what the scripts set, colliders and joints keep their settings, the host reports contacts.
namespace UnityEngine {
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode2D { Force, Impulse }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody2D : Component {
		bool sleeping;
		Vector2 v;
		public Vector2 velocity { get => v; set { v = value; if (value != Vector2.zero) sleeping = false; } }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1;
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public RigidbodyType2D bodyType { get; set; }
		public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

		// Force spreads over the physics step; impulse changes velocity at once. Only dynamic bodies move.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			if (bodyType != RigidbodyType2D.Dynamic) return;
			v += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
			sleeping = false;
		}
		public void Sleep() => sleeping = true;
		public bool IsSleeping() => sleeping;

		internal void Integrate(float dt) {
			if (bodyType != RigidbodyType2D.Dynamic || sleeping) return;
			// Gravity is fixed at 9.81 downward in this stub, while Unity takes it from
			// Physics2D.gravity, whose default has the same value but can be changed.
			v += new Vector2(0, -9.81f) * gravityScale * dt;
			v *= 1 / (1 + drag * dt);
			angularVelocity *= 1 / (1 + angularDrag * dt);
			transform.position += (Vector3)(v * dt);
			transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1;
		public float drag { get; set; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			if (isKinematic) return;
			float perMass = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1 / mass : 1;
			float step = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1;
			velocity += force * perMass * step;
		}

		internal void Integrate(float dt) {
			if (isKinematic) return;
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
			velocity *= 1 / (1 + drag * dt);
			transform.position += velocity * dt;
		}
	}

	public class PhysicsMaterial2D : Object {
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }
		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Vector2 offset { get; set; }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;
	}

	// What a contact reports about the other object.
	public class Collision2D {
		internal Collision2D(GameObject other) {
			gameObject = other;
			// This stub takes the first Collider2D and Rigidbody2D found on the other object
			// itself, while Unity reports the collider that touched and the body it is attached
			// to, which may sit on a parent.
			collider = other.GetComponent<Collider2D>();
			rigidbody = other.GetComponent<Rigidbody2D>();
		}
		public GameObject gameObject { get; }
		public Collider2D collider { get; }
		public Rigidbody2D rigidbody { get; }
		public Transform transform => gameObject.transform;
	}

	public class Joint2D : Behaviour {
		public Rigidbody2D connectedBody { get; set; }
	}

	public class AnchoredJoint2D : Joint2D {
		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}

	public class FixedJoint2D : AnchoredJoint2D {
		public float frequency { get; set; }
		public float dampingRatio { get; set; }
	}

	public class SpringJoint2D : AnchoredJoint2D {
		public bool autoConfigureDistance { get; set; } = true;
		public float distance { get; set; } = 1;
		public float frequency { get; set; } = 1;
		public float dampingRatio { get; set; }
	}

	public class DistanceJoint2D : AnchoredJoint2D {
		public bool autoConfigureDistance { get; set; } = true;
		public float distance { get; set; } = 1;
	}
}
