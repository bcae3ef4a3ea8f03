// Stand-in for the engine's navigation mesh: the ground is the tops of the colliders; paths are straight lines.
namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position;
		internal bool hit;
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	public class NavMeshObstacle : Behaviour
	{
		public bool carving;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>
		/// The nearest point within maxDistance on the top of an enabled solid collider.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			float best = maxDistance;
			foreach (Collider c in Physics.Solid())
			{
				if (c is CharacterController || c.attachedRigidbody != null) continue;
				Bounds b = c.bounds;
				Vector3 p = new Vector3(System.Math.Clamp(sourcePosition.x, b.min.x, b.max.x), b.max.y, System.Math.Clamp(sourcePosition.z, b.min.z, b.max.z));
				float d = Vector3.Distance(p, sourcePosition);
				if (d <= best)
				{
					best = d;
					hit.position = p;
					hit.hit = true;
				}
			}
			return hit.hit;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			return true;
		}
	}
}
