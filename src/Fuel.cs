/*
 * Empty subclass. The Fuel type alone makes an object count toward engine repair and selects its
 * minimap sprite.
 */
using UnityEngine;

public class Fuel : SpaceObject
{

}
