/*
 * Base class for track generators. generate takes the current cursor position and a parent, and
 * returns where the next piece starts; by default it only moves z forward by pieceLength.
 * runPreInitializeComponents calls Initialize on every PreInitializeComponent under an instance,
 * inactive ones included.
 */
using UnityEngine;

public class GeneratorObject : MonoBehaviour {

	protected float pieceLength;
	public GameObject[] prefabTargets;
	public int generateCount = 1;

	[SerializeField] protected bool shoudGenerateStars = false;

	public virtual Vector3 generate(Vector3 input, Transform parent) {
		input.z += pieceLength;
		return input;
	}

	protected static void runPreInitializeComponents(GameObject targetInstance) {
		PreInitializeComponent [] components = targetInstance.GetComponentsInChildren<PreInitializeComponent>(true);
		for (int i = 0; i < components.Length; i++)
		{
			components[i].Initialize();
		}
	}
}
