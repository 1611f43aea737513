// Stand-in for the A* Pathfinding Project's Seeker: searches paths on AstarPath.active and calls back a frame later.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	private Path _path;
	private OnPathDelegate _callback;
	private int _startFrame;
	private bool _pending;

	/// <summary>Searches now; the callback gets the path (error set if no route) in the next frame's Update.</summary>
	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		if (_pending)
		{
			// A newer search replaces one still waiting to be delivered.
			_path.Error();
		}

		var path = new ABPath(start, end);
		var points = AstarPath.active != null ? AstarPath.active.FindPath(start, end) : null;
		if (points == null)
		{
			path.Error();
		}
		else
		{
			path.vectorPath.AddRange(points);
		}

		_path = path;
		_callback = callback;
		_startFrame = Time.frameCount;
		_pending = true;
		return path;
	}

	/// <summary>True when the last search has been delivered (or none was started).</summary>
	public bool IsDone()
	{
		return !_pending;
	}

	public Path GetCurrentPath()
	{
		return _path;
	}

	private void Update()
	{
		if (_pending && Time.frameCount > _startFrame)
		{
			_pending = false;
			if (_callback != null)
			{
				_callback(_path);
			}
		}
	}
}
