/*
 * Replaces each placeholder in fillTargets with a copy of one randomly chosen prefab from
 * fillItems, parented under this object, when run() is called. If enableTnt is set, one randomly
 * picked copy is also turned into TNT.
 */
using UnityEngine;

public class BoxFillPieceWithTnt : RunBeforeActivationsLookUp {

	[SerializeField]
	Transform[] fillTargets;

	[SerializeField]
	GameObject[] fillItems;

	[SerializeField]
	bool enableTnt = true;

	public override void run() {

		fill();
	}

	void fill() {

		// One prefab is drawn for the whole box, so every target gets the same item.
		GameObject prefab = fillItems[Random.Range(0, fillItems.Length)];
		// Drawn once before the loop, so at most one copy becomes TNT.
		int tntIndex = Random.Range(0, fillTargets.Length);

		for (int i = 0; i < fillTargets.Length; i++)
		{
			Transform fillTarget = fillTargets[i];
			GameObject generatedObject = Instantiate(prefab, fillTarget.position, fillTarget.rotation) as GameObject;

			generatedObject.transform.parent = transform;

			// Deactivating first hides the placeholder at once, because Destroy only takes effect
			// at the end of the frame.
			fillTarget.gameObject.SetActive(false);
			Destroy(fillTarget.gameObject);

			if (enableTnt && tntIndex == i) {
				TntBox.create(generatedObject.transform);
			}
		}
	}
}
