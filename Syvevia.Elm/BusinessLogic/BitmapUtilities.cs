/*
 * Loads icons embedded as manifest resources in the running assembly, caches each found icon set
 * by its full resource name, and turns a chosen size into a Bitmap. LoadBitmap goes through
 * LoadIconSet, which builds the resource name and hands it to the cached loader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;

using DIAS.NetworkClient;

namespace Syvevia.Elm.BusinessLogic {

	public static class BitmapUtilities {
		private const string RES_ICONS = "Icons";

		private static readonly Assembly assembly = Assembly.GetExecutingAssembly();
		private static readonly string currentNamespace = typeof(Program).Namespace;
		/// <summary>
		/// Holds only resources that were found; a missing resource is not stored, so each later
		/// call searches for it again.
		/// </summary>
		private static Dictionary<string, IconSet> cachedIcons = new Dictionary<string, IconSet>();

		#region Methods

		private static string BuildResourceName(string iconName) {
			// With namespace N, "a.ico" becomes "N.Icons.a.ico".
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", currentNamespace, RES_ICONS, iconName);
		}

		private static IconSet LoadCachedIconFromResource(string resource) {
			if(cachedIcons.ContainsKey(resource)) {
				return cachedIcons[resource];
			} else {
				Stream iconStream = assembly.GetManifestResourceStream(resource);
				if(iconStream!=null) {
					IconSet set = new IconSet(iconStream);
					cachedIcons.Add(resource, set);
					return set;
				}
				return null;
			}
		}

		public static IconSet LoadIconSet(string file) {
			var resource = BuildResourceName(file);
			return LoadCachedIconFromResource(resource);
		}

		public static Bitmap LoadBitmap(string file, int size) {
			// The name "dummy", ignoring surrounding spaces, yields a 1x1 bitmap without touching
			// resources.
			if(file.Trim()=="dummy") {
				return new Bitmap(1, 1);
			}
			IconSet set = BitmapUtilities.LoadIconSet(file);
			Icon bicon = set.GetIconBySize(size);
			return bicon.ToBitmap();
		}

		#endregion

	}
}
