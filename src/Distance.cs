/*
 * Shared show distances for trees and houses, plus a player object that is cached when first
 * found.
 */
using UnityEngine;

public class Distance
{
    public static float fTreeDist = 30.0f;
    public static float fHouseDist = 30.0f;

    public static GameObject player;
}
