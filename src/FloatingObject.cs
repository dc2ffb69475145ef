using UnityEngine;
using System.Collections;

/// <summary>
/// Moves an object in a fake wave motion made by adding up sines over time and x.
/// </summary>
public class FloatingObject : MonoBehaviour
{
	private Vector3 _initialPosition;

	void Awake()
	{
		_initialPosition = transform.position;
	}

	public float calculateSurfacePosition(float x)
	{
		float time = Time.time;
		// Averages three sines, so the result always lies in [-1, 1].
		return (Mathf.Sin(x * 1f + time * 1f) + Mathf.Sin(x * 2.3f + time * 1.5f) + Mathf.Sin(x * 3.3f + time * 0.4f)) / 3f;
	}

	/// <summary>
	/// Runs without end and must be started and stopped as a coroutine by a subclass. Each frame it
	/// offsets the height from the Awake position and tilts up to 5·intensity degrees.
	/// </summary>
	protected IEnumerator BobFloatingObject(float intensity = 1)
	{
		while (true)
		{
			transform.position = new Vector3(
				transform.position.x,
				_initialPosition.y + intensity * calculateSurfacePosition(transform.position.x),
				transform.position.z);

			transform.rotation = Quaternion.AngleAxis(intensity * 5 * calculateSurfacePosition(transform.position.x), transform.forward);

			yield return null;
		}
	}
}
