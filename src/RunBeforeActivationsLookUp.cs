/*
 * Base hook whose run does nothing; behaviour comes only from overrides.
 */
using UnityEngine;

public class RunBeforeActivationsLookUp : MonoBehaviour 
{
	public virtual void run()
	{
	
	}
}
