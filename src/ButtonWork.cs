/*
 * Loads a mini-game scene, saving it as LastMiniGame and saving Factor under the "Work" key.
 */
using UnityEngine;
using UnityEngine.UI;
using GameVanilla.Game.Common;
using Core;
using UnityEngine.SceneManagement;

using GameVanilla.Game.UI;

public class ButtonWork : MonoBehaviour {
    [SerializeField] private string scene = "Racing";
    public float Factor = 1f;    
    
    public void OnPress()
    {        
        PlayerPrefs.SetString("LastMiniGame", scene);
        SceneManager.LoadScene(scene);
        // LoadScene completes on a later frame, so this save still happens before the scene
        // switches.
        PlayerPrefs.SetFloat("Work", Factor);
    }
}
