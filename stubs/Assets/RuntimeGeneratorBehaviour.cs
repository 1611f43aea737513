// Stand-in for the runtime map generator: puts the mission's entrance and exit at its two spots, then calls SceneManager back.
using System.Collections;
using UnityEngine;

public class RuntimeGeneratorBehaviour : MonoBehaviour
{
	// The generated map's entrance and exit spots (set by the host).
	public Vector3 entrancePosition;
	public Vector3 exitPosition;

	// What ended up at those spots.
	public GameObject placedEntrance;
	public GameObject placedExit;

	public void GenerateNewMap(GameObject entrance, GameObject exit)
	{
		placedEntrance = Place(entrance, entrancePosition);
		placedExit = Place(exit, exitPosition);
		Debug.Log("RuntimeGenerator " + name + ": map generated, entrance " + placedEntrance + " at " + entrancePosition + ", exit " + placedExit + " at " + exitPosition);
		StartCoroutine(CoFinish());
	}

	// A scene object is moved there and shown; a prefab gets an instance there.
	GameObject Place(GameObject go, Vector3 position)
	{
		if (go == null)
			return null;
		foreach (GameObject sceneObject in Engine.SceneObjects)
		{
			if (sceneObject == go)
			{
				go.transform.position = position;
				go.SetActive(true);
				return go;
			}
		}
		return Object.Instantiate(go, position, Quaternion.identity) as GameObject;
	}

	// The generator reports back once the map is built, a frame later.
	IEnumerator CoFinish()
	{
		yield return null;
		SceneManager.instance.FinishedGeneratingMap();
	}
}
