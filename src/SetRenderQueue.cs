/*
 * Gives this object's renderer, or failing that its particle system's renderer, a private copy of
 * its material set to the chosen render queue, then destroys that copy with the object.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
	public int renderQueue = 3000;
	Material mMat;

	void Start ()
	{
		Renderer ren = renderer;

		if (ren == null)
		{
			ParticleSystem ps = GetComponent<ParticleSystem>();
			if (ps != null) ren = ps.renderer;
		}

		if (ren != null)
		{
			// Clone the material
			mMat = new Material(ren.sharedMaterial);
			mMat.renderQueue = renderQueue;
			ren.material = mMat;
		}
	}

	void OnDestroy ()
	{
		// Delete the clone
		if (mMat != null) Destroy(mMat);
	}
}
