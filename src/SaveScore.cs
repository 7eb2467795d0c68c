/*
 * A script with no fields or methods, so it handles no message.
 */
using UnityEngine;

public class SaveScore : MonoBehaviour {
}
