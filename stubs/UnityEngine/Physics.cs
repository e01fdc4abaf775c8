// Stand-in for the Unity engine's physics: rigidbodies moved once a frame, trigger spheres, and rays
// from an orthographic camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public bool freezeRotation;

		// A force over the frame on mass 1.
		public void AddForce(Vector3 force) {
			velocity += force * Time.deltaTime;
		}

		public void AddForce(float x, float y, float z, ForceMode mode) {
			velocity += new Vector3(x, y, z);
		}
	}

	// A trigger sphere.
	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class Camera : Component {
		public float orthographicSize = 5;

		public static Camera main { get { return Engine.Components<Camera>().FirstOrDefault(); } }

		// A screen pixel (y from the bottom) to a ray along +z.
		public Ray ScreenPointToRay(Vector3 position) {
			float unit = 2 * orthographicSize / Screen.height;
			var offset = new Vector3((position.x - Screen.width / 2) * unit, (position.y - Screen.height / 2) * unit, 0);
			return new Ray { origin = transform.position + offset, direction = new Vector3(0, 0, 1) };
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The nearest collider that the ray passes through.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			foreach (var c in Engine.Components<Collider>()) {
				var to = c.transform.position - ray.origin;
				float along = Vector3.Dot(to, ray.direction);
				if (along >= 0 && along <= maxDistance && (to - ray.direction * along).magnitude <= c.radius) {
					maxDistance = along;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}

		// Moves each rigidbody, then sends OnTriggerEnter to both objects when its collider starts to
		// overlap another.
		internal static void Step() {
			var colliders = Engine.Components<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var body in Engine.Components<Rigidbody>()) {
				if (body.useGravity) body.velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
				body.transform.position += body.velocity * Time.deltaTime;
				var own = body.gameObject.GetComponent<Collider>();
				if (own == null) continue;
				foreach (var other in colliders)
					if (other != own && (other.transform.position - own.transform.position).magnitude < own.radius + other.radius
						&& now.Add((own, other)) && !touching.Contains((own, other))) {
						Engine.Send(body.gameObject, "OnTriggerEnter", other);
						Engine.Send(other.gameObject, "OnTriggerEnter", own);
					}
			}
			touching = now;
		}
	}
}
