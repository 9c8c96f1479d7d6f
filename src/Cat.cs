using UnityEngine;

/// <summary>
/// Marker type. Holding one at escape gives the win-with-cat ending.
/// </summary>
public class Cat : SpaceObject
{

}
