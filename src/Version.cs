/*
 * Dotted numeric versions compared part by part; Parse and CurrentOSVersion both build one, the
 * latter from the first dotted number in the OS description.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class Version
{
	// version string "11.12.13.241"
	string versionString;
	int [] versionArr;

	public Version(string version)
	{
		versionString = version;
		var sep = version.Split ('.');
		versionArr = new int[sep.Length];
		for(int i = 0; i < sep.Length; i++)
		{
			// A non-numeric part makes int.Parse throw.
			versionArr[i] = int.Parse(sep[i]);
		}
	}

	public bool GT(Version b)
	{
		for(int i = 0; i < Math.Min(versionArr.Length, b.versionArr.Length);i++){
			if (versionArr[i] > b.versionArr[i]) {
				return true;
			} else if (versionArr[i] < b.versionArr[i]) {
				return false;
			}
		} 
		// When all shared parts tie, the longer one is greater: 1.2.1 is GT 1.2.
		return versionArr.Length > b.versionArr.Length;
	}

	public bool ET(Version b)
	{
		// ET compares raw strings, so "1.0" and "1.00" are not equal, and GE relies on this.
		return b.versionString == versionString;
	}

	public bool GE(Version b){
		return ET (b) || GT (b);
	}

	public static Version CurrentOSVersion
	{
		get
		{
			var versionString = Regex.Match (SystemInfo.operatingSystem, @"[0-9]+(\.[0-9]+)*").ToString ();
			return new Version(versionString);
		}
	}

	public static Version Parse(string v){
		return new Version(v);
	}
}
