/*
 * Marks a drop zone with the PaperType that Paper compares against its own type.
 */
using UnityEngine;

public class Container : MonoBehaviour {

	public PaperType Type;
}
