// Stand-in for tk2d's tk2dAnimatedSprite: a sprite playing one of its named clips.
using System;

public class tk2dAnimatedSprite : tk2dSprite
{
	// Filled by the host from the sprite's animation library.
	public string[] clipNames = new string[0];

	// The clip last played (-1 before any).
	public int clipId = -1;

	public int GetClipIdByName(string name)
	{
		return clipNames == null ? -1 : Array.IndexOf(clipNames, name);
	}

	public void Play(int clipId)
	{
		this.clipId = clipId;
	}
}
