/*
 * Empty subclass. The Repair type alone makes an object count toward engine repair and selects its
 * minimap sprite.
 */
using UnityEngine;

public class Repair : SpaceObject
{

}
