// Stands in for the maker's sound manager: keeps the volumes and what plays; no audio.
using System.Collections.Generic;
using UnityEngine;

namespace Zenmetor.SoundManager
{
	public interface ISoundEffect
	{
		void Play(Vector3 position);
		ISoundEffectInstance SpawnInstance();
	}

	public interface ISoundEffectInstance
	{
		void Play();
		void Stop();
	}

	public class SoundManager
	{
		public static SoundManager Instance { get; private set; }

		public float VolumeMusic { get; set; }
		public float VolumeSounds { get; set; }
		/// <summary>Name of the last effect played, and the names of the instances playing now.</summary>
		public string LastPlayed;
		public List<string> Playing = new List<string>();

		Dictionary<string, ISoundEffect> effects = new Dictionary<string, ISoundEffect>();

		public static void Init()
		{
			if (Instance == null)
			{
				Instance = new SoundManager();
			}
		}

		public ISoundEffect GetEffect(string name)
		{
			ISoundEffect effect;
			if (!effects.TryGetValue(name, out effect))
			{
				effect = new Effect(this, name);
				effects[name] = effect;
			}
			return effect;
		}

		class Effect : ISoundEffect, ISoundEffectInstance
		{
			SoundManager owner;
			string name;
			bool playing;

			public Effect(SoundManager owner, string name)
			{
				this.owner = owner;
				this.name = name;
			}

			public void Play(Vector3 position)
			{
				owner.LastPlayed = name;
			}

			public ISoundEffectInstance SpawnInstance()
			{
				return new Effect(owner, name);
			}

			public void Play()
			{
				owner.LastPlayed = name;
				if (!playing)
				{
					owner.Playing.Add(name);
					playing = true;
				}
			}

			public void Stop()
			{
				if (playing)
				{
					owner.Playing.Remove(name);
					playing = false;
				}
			}
		}
	}
}
