// Stand-in for the A* Pathfinding Project's AIPath: searches a path to target every repathRate seconds and walks it.
using System.Collections;
using Pathfinding;
using UnityEngine;

public class AIPath : MonoBehaviour
{
	public Transform target;
	public bool canSearch = true;
	public bool canMove = true;
	public float speed = 3f;
	public float repathRate = 0.5f;
	public float endReachedDistance = 0.2f;

	protected Seeker seeker;
	protected CharacterController controller;
	protected NavmeshController navController;
	protected Transform tr;
	protected Path path;
	/// <summary>The waypoint being walked to.</summary>
	protected Vector3 targetPoint;

	// Within this distance (on the ground plane) of a waypoint, the next one is taken.
	const float pickNextWaypointDistance = 0.5f;

	private int _currentWaypoint;
	private bool _targetReached;

	protected virtual void Start()
	{
		tr = transform;
		seeker = GetComponent<Seeker>();
		controller = GetComponent<CharacterController>();
		navController = GetComponent<NavmeshController>();
		StartCoroutine(RepeatTrySearchPath());
	}

	private IEnumerator RepeatTrySearchPath()
	{
		while (true)
		{
			TrySearchPath();
			yield return new WaitForSeconds(repathRate);
		}
	}

	private void TrySearchPath()
	{
		// A search still waiting for its answer is not replaced.
		if (canSearch && enabled && target != null && seeker != null && seeker.IsDone())
		{
			seeker.StartPath(GetFeetPosition(), target.position, OnPathComplete);
		}
	}

	/// <summary>The Seeker's callback: a good path replaces the current one; a failed one is ignored.</summary>
	public virtual void OnPathComplete(Path p)
	{
		if (p.error)
		{
			return;
		}
		p.Claim(this);
		if (path != null)
		{
			path.Release(this);
		}
		path = p;
		// Point 0 is the node the unit stands on, so walking starts toward point 1.
		_currentWaypoint = p.vectorPath.Count > 1 ? 1 : 0;
		_targetReached = false;
	}

	protected virtual void Update()
	{
		if (!canMove)
		{
			return;
		}
		Vector3 velocity = CalculateVelocity(GetFeetPosition());
		if (controller != null)
		{
			controller.SimpleMove(velocity);
		}
		else
		{
			tr.position += velocity * Time.deltaTime;
		}
	}

	/// <summary>Speed toward the next waypoint on the ground plane; zero with no path or at the end (OnTargetReached once).</summary>
	protected Vector3 CalculateVelocity(Vector3 currentPosition)
	{
		if (path == null || path.vectorPath.Count == 0)
		{
			return Vector3.zero;
		}

		var points = path.vectorPath;
		_currentWaypoint = Mathf.Min(_currentWaypoint, points.Count - 1);
		while (_currentWaypoint < points.Count - 1 && GroundDistance(points[_currentWaypoint], currentPosition) < pickNextWaypointDistance)
		{
			_currentWaypoint++;
		}
		targetPoint = points[_currentWaypoint];

		Vector3 direction = targetPoint - currentPosition;
		direction.y = 0f;
		if (_currentWaypoint == points.Count - 1 && direction.magnitude <= endReachedDistance)
		{
			if (!_targetReached)
			{
				_targetReached = true;
				OnTargetReached();
			}
			return Vector3.zero;
		}
		return direction.normalized * speed;
	}

	public virtual Vector3 GetFeetPosition()
	{
		return tr.position;
	}

	/// <summary>Called once when the end of the path is reached; subclasses react.</summary>
	public virtual void OnTargetReached()
	{
	}

	private static float GroundDistance(Vector3 a, Vector3 b)
	{
		a.y = 0f;
		b.y = 0f;
		return (a - b).magnitude;
	}
}
