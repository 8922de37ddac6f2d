/*
 * Grows a trail's texture from a live timer and, unless tic is set, keeps the emitter and trail on
 * the FingerPoint object. The component disables itself once live passes disableEmitTime.
 */
using UnityEngine;

public class TextureScale : MonoBehaviour
{
	[SerializeField]
	private bool tic;
	[SerializeField]
	private EllipsoidParticleEmitter emitter;
	[SerializeField]
	private float disableEmitTime = 1.0f;
	[SerializeField]
	private float enabledEmitTime;

	[SerializeField]
	private float texScale = 20f;

	public TrailRenderer trailRenderer;

	private float live;
	private Transform fingerPoint;

	private void OnEnable()
	{
		var fingerPointObject = GameObject.Find("FingerPoint");

		if (fingerPointObject != null)
		{
			fingerPoint = fingerPointObject.transform;
		}
	}

	void Update()
	{
		live += Time.deltaTime;

		// While live lies strictly between the two times, it is held at enabledEmitTime.
		if (live > enabledEmitTime && live < disableEmitTime)
		{
			live = enabledEmitTime;
		}

		if (live > disableEmitTime)
		{
			live = disableEmitTime;
			enabled = false;
		}

		if (fingerPoint != null && !tic)
		{
			emitter.transform.position = fingerPoint.position;
			trailRenderer.transform.position = fingerPoint.position;
		}

		// With live 0.5 and texScale 20, the offset is -10 and the scale is 10.
		trailRenderer.material.mainTextureOffset = new Vector2(Mathf.Clamp(-1 * live * texScale, -texScale, 0), 1);
		trailRenderer.material.mainTextureScale = new Vector2(Mathf.Clamp(live * texScale, 0, texScale), 1);
	}
}
