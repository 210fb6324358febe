/*
 * A base for run-once initialization: subclasses check initialized and call base to set it.
 */
using UnityEngine;

public class PreInitializeComponent : MonoBehaviour
{
	protected bool initialized = false;

	public virtual void Initialize(){
		initialized = true;
	}
}
