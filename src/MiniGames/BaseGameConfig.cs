/*
 * Empty ScriptableObject base for the configuration assets given to each mini game.
 */
using UnityEngine;

namespace MiniGames
{
    public class BaseGameConfig : ScriptableObject
    {
    }
}
