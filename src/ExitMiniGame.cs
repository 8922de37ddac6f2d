/*
 * Leaves a minigame on Escape or a button press, restoring Time.timeScale to 1 before loading the
 * target scene by name or by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitMiniGame : MonoBehaviour
{

	[SerializeField]
	private bool byName;

	[SerializeField]
	private int index = 2;

	[SerializeField]
	private string sceneName = "2_Rooms";


	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) ) { ReturnToRoom(); }
	}

	public void OnPress()
	{
		ReturnToRoom();
	}

	private void ReturnToRoom()
	{
		Time.timeScale = 1f;

		if( byName )
		{
			SceneManager.LoadScene( sceneName );
		}
		else
		{
			SceneManager.LoadScene( index );
		}
	}
}
