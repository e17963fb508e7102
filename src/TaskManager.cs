using UnityEngine;

/// <summary>
/// Runs coroutines for plain classes, which cannot start them themselves.
/// </summary>
public class TaskManager : MonoBehaviour
{
}
