/*
 * Holds app-wide constants: the level map directory under the Unity data path, and two fixed URLs.
 */
using UnityEngine;
using System;

public class Consts
{

	/// <summary>
	/// Built once at type initialisation from Application.dataPath, with Windows-style separators.
	/// </summary>
	public static readonly String LevelDir = Application.dataPath+"\\Resources\\Maps\\";

    public const string TextURL = "http://avatar.example/mmopen/placeholder/46";
    public const string ShareURL = "https://www.app-download.example/app/download.html?from=singlemessage&isappinstalled=0";
}
