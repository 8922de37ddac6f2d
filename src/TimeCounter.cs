/*
 * Adds up time since the component began updating and logs it on demand with its scene label,
 * reporting anything under ten seconds just as "< 10 sec".
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour
{
	private float time;
	
	[SerializeField]
	private string _name = string.Empty;
	
	private void Update()
	{
		this.time += Time.deltaTime;
	}
	
	public void PressDebugTime()
	{
		if (this.time < 10f)
		{
			Debug.LogWarning("Spend in scene " + this._name + " - < 10 sec");
		}
		else
		{
			Debug.LogWarning("Spend in scene " + this._name + " - " + this.time.ToString("F0") + " sec");
		}
	}
}
