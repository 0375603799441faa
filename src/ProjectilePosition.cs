/*
 * Holds two fixed tables of local offsets, each with 16 points.
 */
using UnityEngine;

public class ProjectilePosition
{
    /// <summary>
    /// Points lie mostly in the XZ plane, with y either 0 or 0.11, and the x values are nearly
    /// mirrored around x = 0.
    /// </summary>
    public static Vector3 [] PVOPos = new Vector3 [] {new Vector3( -0.36f, 0, 0.23f ),new Vector3( -0.33f, 0, 0.33f), new Vector3( -0.24f, 0, 0.4f), new Vector3( -0.14f, 0, 0.47f), new Vector3( 0.01f, 0, 0.47f ), new Vector3( 0.14f, 0, 0.47f ), new Vector3( 0.24f, 0, 0.4f ), new Vector3( 0.33f, 0, 0.33f ), new Vector3( 0.36f, 0, 0.23f ), new Vector3( 0.36f, 0, 0.12f ), new Vector3( 0.30f, 0.11f, -0.02f ), new Vector3( 0.165f, 0.11f, -0.09f ), new Vector3( 0.01f, 0.11f, -0.11f ), new Vector3( -0.165f, 0.11f, -0.09f ), new Vector3( -0.30f, 0.11f, -0.02f ), new Vector3( -0.36f, 0, 0.12f ) };


    /// <summary>
    /// Same layout as PVOPos: 16 points, y either 0 or 0.11, and x nearly mirrored around x = 0.
    /// </summary>
    public static Vector3 [] RockPos = new Vector3 [] {new Vector3( -0.33f, 0, 0.19f ),new Vector3( -0.27f, 0, 0.26f), new Vector3( -0.20f, 0, 0.33f), new Vector3( -0.11f, 0, 0.37f), new Vector3( 0.0f, 0, 0.38f ), new Vector3( 0.11f, 0, 0.37f ), new Vector3( 0.20f, 0, 0.33f ), new Vector3( 0.27f, 0, 0.26f ), new Vector3( 0.33f, 0, 0.19f ), new Vector3( 0.30f, 0, 0.08f ), new Vector3( 0.22f, 0, 0.00f ), new Vector3( 0.14f, 0.11f, -0.1f ), new Vector3( 0.0f, 0.11f, -0.2f ), new Vector3( -0.14f, 0.11f, -0.1f ), new Vector3( -0.22f, 0, 0f ), new Vector3( -0.30f, 0, 0.08f ) };
}
