/*
 * Parameterless UnityEvent made serializable so it can be set up in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class CustomEvents : UnityEvent
{
}
