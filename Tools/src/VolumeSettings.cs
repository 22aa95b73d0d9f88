/*
 * Holds the saved window Left and Top that the volume form serializes.
 */
using System;

[Serializable]
public class VolumeSettings
{
	private int left = 0;
	private int top = 0;
	
    public int Left
	{
		get
		{
			return left;
		}
		set
		{
			left = value;
		}
	}
	
	public int Top
	{
		get
		{
			return top;
		}
		set
		{
			top = value;
		}
	}
}
