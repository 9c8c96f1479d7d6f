/*
 * Empty subclass whose type only selects the junk minimap sprite; otherwise it behaves as a plain
 * space object.
 */
using UnityEngine;

public class Junk : SpaceObject
{

}
