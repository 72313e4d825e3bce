/*
 * Takes a snapshot of the static settings in PelraLiaInside. Each field is read once in the
 * constructor, so later changes to PelraLiaInside do not show up in an instance that already
 * exists.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace DraviRa
{
	//-----------------------------------------------------------	
	public class PelraLia
	{
		public string bundle;
		public string innerID;
		public string platform;
		public string[] language;
		public string payment;
		public bool unlock;
		public bool hasBanner;
		public string build_type;

		public bool _loaded;

		public PelraLia ()
		{
			bundle = PelraLiaInside.bundle;
			innerID = PelraLiaInside.innerID;
			platform = PelraLiaInside.platform;

			// The language array is copied into a new array, so this snapshot owns its array. A
			// null or empty source gives an empty array, never null.
			if (PelraLiaInside.language != null && PelraLiaInside.language.Length > 0) {
				language = new string[PelraLiaInside.language.Length];
				PelraLiaInside.language.CopyTo (language, 0);
			} else {
				language = new string[0];
			}
			payment = PelraLiaInside.payment;
			unlock = PelraLiaInside.unlock;
			hasBanner = PelraLiaInside.hasBanner;
			build_type = PelraLiaInside.build_type;
			_loaded = PelraLiaInside._loaded;
		}
	}
}
