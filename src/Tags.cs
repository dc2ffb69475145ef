/*
 * Holds the tag string used to identify rock objects.
 */
using UnityEngine;

public class Tags : MonoBehaviour {
    public const string ROCK = "rock";
}
