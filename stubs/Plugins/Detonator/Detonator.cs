// Stand-in for the Detonator source package: the explosion component and the base its parts (the game's DetonatorSound/DetonatorSpray) extend; nothing is drawn.
using UnityEngine;

public abstract class DetonatorComponent : MonoBehaviour
{
	public float size = 1f;
	public float detail = 1f;
	public float duration = 2f;
	public float durationRandom = 1f;
	public float detailThreshold;
	public float explodeDelayMin;
	public float explodeDelayMax;
	public Vector3 velocity = Vector3.zero;

	public abstract void Init();
	public abstract void Explode();
}

// Starts its parts (Init) and explodes on Start; each explosion hands
// size, detail and duration to the parts and calls their Explode.
public class Detonator : MonoBehaviour
{
	public float size = 10f;
	public float detail = 1f;
	public float duration = 3f;

	void Start()
	{
		foreach (DetonatorComponent c in GetComponents<DetonatorComponent>())
		{
			c.Init();
		}
		Explode();
	}

	public void Explode()
	{
		foreach (DetonatorComponent c in GetComponents<DetonatorComponent>())
		{
			c.size = size;
			c.detail = detail;
			c.duration = duration;
			c.Explode();
		}
	}
}
