/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Title : MonoBehaviour
{
}
