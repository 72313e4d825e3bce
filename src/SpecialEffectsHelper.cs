using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scene-persistent registry of particle prefabs looked up by name.
/// </summary>
public class SpecialEffectsHelper : MonoBehaviour
{
	[Serializable]
	public class ParticleSystem_Dir_Class
	{
		public string particleSystemName;
		public ParticleSystem particleSystemValue;
	};

	public static SpecialEffectsHelper Instance;

	Dictionary<string, ParticleSystem> particleDict;
	public ParticleSystem_Dir_Class[] particlesArray;

	void Awake()
	{
		//if instance does not already exist set instance to this object
		if(Instance == null)
		{
			Instance = this;
			Instance.gameObject.name = "(singletonGO)" + "SpecialEffectsHelper";
		}

		//otherwise if instance does already exist and it's not this then destroy this
		//This enforces our singleton pattern meaning there can only ever be one instance of SpecialEffectsHelper
		else if(Instance != this)
		{
			// Extra copies destroy themselves before touching the dictionary.
			Destroy(gameObject);
			return;
		}

		particleDict = new Dictionary<string, ParticleSystem>();
		//Convert Array into Dictionary list
		foreach (var particleSystem_Class in particlesArray) {
			// Names must be unique; Add throws on a repeat.
			particleDict.Add (particleSystem_Class.particleSystemName, particleSystem_Class.particleSystemValue);
		}
		DontDestroyOnLoad(gameObject);
	}

	public ParticleSystem CreateEffectWithDestroy(string nameEffect, Vector3 position)
	{
		if (!particleDict.ContainsKey (nameEffect)) {
			// Unknown names and empty prefab slots both yield null, so callers must check the
			// result.
			return null;
		}
		return instantiateWithDestroy (particleDict[nameEffect], position);
	}
	ParticleSystem instantiateWithDestroy(ParticleSystem prefab, Vector3 position)
	{
		if (null == prefab) {
			return null;
		}
		ParticleSystem newParticleSystem = Instantiate(prefab, position, Quaternion.identity);

		// The clone is removed after one main.duration, cutting off a looping system or particles
		// that outlive the duration.
		Destroy (newParticleSystem.gameObject, newParticleSystem.main.duration);

		return newParticleSystem;
	}
}
