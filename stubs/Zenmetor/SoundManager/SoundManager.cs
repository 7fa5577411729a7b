// Stands in for the maker's sound manager: keeps the volumes; no audio.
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

		public static void Init()
		{
			if (Instance == null)
			{
				Instance = new SoundManager();
			}
		}

		public ISoundEffect GetEffect(string name)
		{
			return new Effect();
		}

		class Effect : ISoundEffect, ISoundEffectInstance
		{
			public void Play(Vector3 position)
			{
			}

			public ISoundEffectInstance SpawnInstance()
			{
				return new Effect();
			}

			public void Play()
			{
			}

			public void Stop()
			{
			}
		}
	}
}
