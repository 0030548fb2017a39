/*
 * Shared static float levels, stepping down by 100 from 1000; the fields are not readonly, so any
 * assignment changes them for every reader.
 */
using UnityEngine;

public class Layers : MonoBehaviour
{
    public static float Level_Fon = 1000f;
    public static float Level_Floor = 900f;
    public static float Level_OnFloor = 800f;
    public static float Level_Item = 700f;
    public static float Level_Web = 600f;
    public static float Level_Objects = 500f;
    public static float Level_Hero = 400f;
    public static float Level_FogWar = 300f;
    public static float Level_Dialogs = 200f;
    public static float Level_HUD = 100f;
    /// <summary>
    /// Both negative levels sit below every positive one, with Effects lower than Fade.
    /// </summary>
    public static float Level_Effects = -350f;
    public static float Level_Fade = -100f;
}
