/*
 * A coroutine builds a level at start from resource names in pieces, instantiating one piece per
 * frame and placing each piece end to end along local Z. Each piece reports its length, its
 * pre-activation loaders run, and its activations are registered. After all pieces are placed, a
 * floor collider sized to the summed length is added, then the completion action fires.
 */
using System;
using UnityEngine;
using System.Collections;
using Vectrosity;
using System.Collections.Generic;

public class Level : MonoBehaviour
{
	[HideInInspector]
	public string description;
	/// <summary>
	/// Resource names, laid out in array order.
	/// </summary>
	[SerializeField]
	public string[] pieces;

	public int coinCount;

	ActivationList m_activationList;
	
	public float length {get; protected set;}
	public int loadState { get; protected set;}
	public int loadMax { get; protected set; }

	/// <summary>
	/// Called before each piece loads with (current, total), so the first call is (1, n).
	/// </summary>
	public System.Action<int,int> loadStateChangedHandler;
	public System.Action loadCompleteAction;

	IEnumerator Start ()
	{
		m_activationList = gameObject.AddComponent<ActivationList> ();


		Vector3 position = new Vector3 (-1.5f, 0, 0);

		loadMax = pieces.Length;
		for(int i = 0; i < pieces.Length; i++){
			loadState = i+1;
			if (loadStateChangedHandler != null) {
				loadStateChangedHandler(loadState,loadMax);
			}
			GameObject pieceContainer = ResourcesHelper.LoadAndInstantiate (pieces [i], position, Quaternion.identity);

			pieceContainer.transform.parent = transform;
			// Local position is set after parenting because the instantiate position was treated
			// as world space.
			pieceContainer.transform.localPosition = position;

			float pieceLength = pieceContainer.GetComponent<LevelPiece> ().loadAndGetLength ();
			RunBeforeActivationsLookUp[] objectLoaders = pieceContainer.GetComponentsInChildren<RunBeforeActivationsLookUp> ();
			foreach (RunBeforeActivationsLookUp loader in objectLoaders) {
				loader.run ();
			}

			m_activationList.lookUpActivations (pieceContainer);

			position.z += pieceLength;
			length += pieceLength;

			// Yields one frame per piece, so progress callbacks can be seen between pieces.
			yield return null;
		}

		GameObject floorCollider = ResourcesHelper.LoadAndInstantiate ("FloorCollider",transform.position, transform.rotation);

		Vector3 floorColliderScale = floorCollider.transform.localScale;
		// The Z scale equals the summed piece length and X is fixed at 3 units.
		floorColliderScale.z = length;
		floorColliderScale.x = 3;
		floorCollider.transform.localScale = floorColliderScale;
		floorCollider.transform.setZ (transform.position.z + length/2);
		floorCollider.transform.setY (-0.5f);
		floorCollider.transform.parent = this.transform;

		if (loadCompleteAction != null) {
			loadCompleteAction();
		}
	}

	/// <summary>
	/// Returns false by default; LevelData checks this to decide whether to build a generated
	/// definition.
	/// </summary>
	public virtual bool isGenerated ()
	{
		return false;
	}
}
