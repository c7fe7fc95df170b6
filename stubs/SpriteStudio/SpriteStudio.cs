// Stand-in for the SpriteStudio player plug-in (not available here).
// An animation is a blank placeholder: its frame count, frame rate and size come from the
// placeholder listing. SsSprite really plays it (frames, speed, direction, play count, finished
// state); it draws nothing. Every part covers the animation's whole size.
using System.Collections.Generic;
using UnityEngine;

public enum SsAnimePlayDirection
{
	Forward = 0,
	Reverse = 1,
	RoundTrip = 2,
	ReverseRoundTrip = 3,
}

/// <summary>An animation asset. Frames run from 0 to EndFrame at FPS frames a second.</summary>
public class SsAnimation : ScriptableObject
{
	public int EndFrame;
	public int FPS = 30;
	/// <summary>Size of the picture in world units (pixels); gives every part's area and the bounds.</summary>
	public int Width;
	public int Height;
	/// <summary>The parts: "root" and the hit part "hittest 1".</summary>
	public SsPartRes[] PartList;

	public SsAnimation()
	{
		PartList = new SsPartRes[] { new SsPartRes(this, "root"), new SsPartRes(this, "hittest 1") };
	}
}

public struct SsRect
{
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;
}

/// <summary>A part of an animation: its picture area is the animation's size, its origin the centre, and it does not move.</summary>
public class SsPartRes
{
	public string Name;
	public SsAnimation AnimeRes;

	public SsPartRes(SsAnimation anime, string name)
	{
		AnimeRes = anime;
		Name = name;
	}
	public SsRect PicArea
	{
		get { return new SsRect { Left = 0, Top = 0, Right = AnimeRes.Width, Bottom = AnimeRes.Height }; }
	}
	public int OriginX
	{
		get { return AnimeRes.Width / 2; }
	}
	public int OriginY
	{
		get { return AnimeRes.Height / 2; }
	}
	public float PosX(int frame)
	{
		return 0f;
	}
	public float PosY(int frame)
	{
		return 0f;
	}
}

/// <summary>A part as shown by one sprite.</summary>
public class SsPart
{
	public SsPartRes _res;
	public bool _visible = true;

	public SsPart(SsPartRes res)
	{
		_res = res;
	}
	public void Show(bool v)
	{
		_visible = v;
	}
}

/// <summary>Plays an SsAnimation. Update advances AnimFrame by Speed * FPS * Time.deltaTime.</summary>
[RequireComponent(typeof(MeshRenderer))]
public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	private SsAnimation _animation;
	private SsAnimePlayDirection _playDirection = SsAnimePlayDirection.Forward;
	private bool _playing;
	private bool _finished;
	private bool _advanced;		// the frame has moved since the last rewind
	private bool _backward;		// the current leg runs from EndFrame towards StartFrame
	private bool _secondLeg;	// on the way back of a round trip
	private int _playsDone;
	private List<SsPart> _parts;

	public float AnimFrame;
	public int StartFrame;
	public int EndFrame;
	/// <summary>Number of plays before the sprite stops; 0 loops forever.</summary>
	public int PlayCount;
	public float Speed = 1f;
	public bool hFlip;
	public bool vFlip;
	public bool PlayAtStart = true;
	public bool DrawBoundingBox;
	public bool DrawBoundingParts;
	public AnimationCallback AnimationFinished;

	public SsAnimation Animation
	{
		get { return _animation; }
		set
		{
			_animation = value;
			_parts = null;
			StartFrame = 0;
			EndFrame = (value != null) ? value.EndFrame : 0;
			if (value == null)
			{
				_playing = false;
			}
			Rewind();
		}
	}

	public SsAnimePlayDirection PlayDirection
	{
		get { return _playDirection; }
		set
		{
			_playDirection = value;
			_backward = (value == SsAnimePlayDirection.Reverse || value == SsAnimePlayDirection.ReverseRoundTrip);
			_secondLeg = false;
			if (!_advanced)
			{
				AnimFrame = _backward ? EndFrame : StartFrame;
			}
		}
	}

	private void Awake()
	{
		// A clone must not share its parts with the original.
		_parts = null;
	}

	private void Start()
	{
		if (PlayAtStart && !_playing)
		{
			Play();
		}
	}

	private void Update()
	{
		if (!_playing || _animation == null)
		{
			return;
		}
		float step = Speed * _animation.FPS * Time.deltaTime;
		if (step != 0f)
		{
			_advanced = true;
			Advance(step);
		}
	}

	/// <summary>Moves the frame by step (negative runs against the leg) and handles the ends.</summary>
	private void Advance(float step)
	{
		AnimFrame += _backward ? -step : step;
		float period = EndFrame - StartFrame;
		while (true)
		{
			bool towardsEnd = (_backward == (step < 0f));
			float over = towardsEnd ? AnimFrame - EndFrame : StartFrame - AnimFrame;
			if (over < 0f)
			{
				return;
			}
			float edge = towardsEnd ? EndFrame : StartFrame;
			bool roundTrip = (_playDirection == SsAnimePlayDirection.RoundTrip || _playDirection == SsAnimePlayDirection.ReverseRoundTrip);
			if (roundTrip && !_secondLeg)
			{
				// Turn round at the end of the first leg.
				_secondLeg = true;
				_backward = !_backward;
				AnimFrame = towardsEnd ? edge - over : edge + over;
			}
			else
			{
				_playsDone++;
				if (PlayCount > 0 && _playsDone >= PlayCount)
				{
					AnimFrame = edge;
					Finish();
					return;
				}
				if (roundTrip)
				{
					_secondLeg = false;
					_backward = !_backward;
					AnimFrame = towardsEnd ? edge - over : edge + over;
				}
				else
				{
					AnimFrame = towardsEnd ? StartFrame + over : EndFrame - over;
				}
			}
			if (period <= 0f)
			{
				// A one-frame animation completes at most one play per update.
				AnimFrame = StartFrame;
				return;
			}
		}
	}

	private void Finish()
	{
		_playing = false;
		_finished = true;
		if (AnimationFinished != null)
		{
			AnimationFinished(this);
		}
	}

	/// <summary>Back to the first frame of the play direction, no plays done.</summary>
	private void Rewind()
	{
		_finished = false;
		_advanced = false;
		_playsDone = 0;
		_secondLeg = false;
		_backward = (_playDirection == SsAnimePlayDirection.Reverse || _playDirection == SsAnimePlayDirection.ReverseRoundTrip);
		AnimFrame = _backward ? EndFrame : StartFrame;
	}

	/// <summary>Resumes; a finished animation starts again from its first frame.</summary>
	public void Play()
	{
		if (_finished)
		{
			Rewind();
		}
		_playing = true;
	}

	public void Pause()
	{
		_playing = false;
	}

	public bool IsPlaying()
	{
		return _playing && _animation != null;
	}

	public bool IsAnimationFinished()
	{
		return _finished;
	}

	/// <summary>Swaps in another animation and keeps the play settings.</summary>
	public void ReplaceAnimation(SsAnimation anm)
	{
		Animation = anm;
	}

	public SsPart GetPart(string name)
	{
		if (_animation == null)
		{
			return null;
		}
		if (_parts == null)
		{
			_parts = new List<SsPart>();
			foreach (SsPartRes res in _animation.PartList)
			{
				_parts.Add(new SsPart(res));
			}
		}
		foreach (SsPart part in _parts)
		{
			if (part._res.Name == name)
			{
				return part;
			}
		}
		return null;
	}

	public bool IntersectsByBounds(SsSprite other, bool ignoreZ)
	{
		if (other == null || _animation == null || other._animation == null)
		{
			return false;
		}
		Vector3 a = transform.position;
		Vector3 b = other.transform.position;
		Vector3 sa = transform.lossyScale;
		Vector3 sb = other.transform.lossyScale;
		float halfW = (_animation.Width * Mathf.Abs(sa.x) + other._animation.Width * Mathf.Abs(sb.x)) / 2f;
		float halfH = (_animation.Height * Mathf.Abs(sa.y) + other._animation.Height * Mathf.Abs(sb.y)) / 2f;
		if (Mathf.Abs(a.x - b.x) >= halfW || Mathf.Abs(a.y - b.y) >= halfH)
		{
			return false;
		}
		return ignoreZ || Mathf.Approximately(a.z, b.z);
	}

	/// <summary>Every part covers the whole animation here, so this is the bounds test.</summary>
	public bool IntersectsByBoundingParts(SsSprite other, bool ignoreZ, bool useAABB)
	{
		return IntersectsByBounds(other, ignoreZ);
	}
}

/// <summary>Registry of loaded animations.</summary>
public class SsAssetDatabase : MonoBehaviour
{
	public List<SsAnimation> animeList = new List<SsAnimation>();

	/// <summary>Adds an animation once; null is ignored.</summary>
	public void AddAnime(SsAnimation anm)
	{
		if (anm != null && !animeList.Contains(anm))
		{
			animeList.Add(anm);
		}
	}

	public SsAnimation[] GetAnimeArray()
	{
		return animeList.ToArray();
	}

	/// <summary>Drops null and destroyed entries.</summary>
	public void CleanupAnimeList()
	{
		animeList.RemoveAll(a => a == null);
	}
}

// Types used only by the plug-in's own files SsInterpolation.cs and SsKeyAttrDesc.cs in src.

public enum SsInterpolationType
{
	None,
	Linear,
	Hermite,
	Bezier,
}

public class SsCurveParams
{
	public SsInterpolationType Type;
	public float StartT;
	public float StartV;
	public float EndT;
	public float EndV;

	public bool IsNone
	{
		get { return Type == SsInterpolationType.None; }
	}
}

public interface SsInterpolatable
{
	SsInterpolatable GetInterpolated(SsCurveParams curve, float time, SsInterpolatable start, SsInterpolatable end, int startTime, int endTime);
}

public interface SsKeyFrameInterface
{
	SsCurveParams Curve { get; }
	object ObjectValue { get; }
	int Time { get; }
}

public enum SsKeyAttr
{
}

public enum SsKeyCastType
{
}

public enum SsKeyValueType
{
	Param,
	User,
	Sound,
}
