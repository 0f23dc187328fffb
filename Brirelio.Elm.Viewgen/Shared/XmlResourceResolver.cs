/*
 * Supplies XML entities such as stylesheets or schemas either from disk or from resources embedded
 * in the assembly of a given type. GetEntity first opens an existing file at the URI's path;
 * otherwise it looks up the path's file name as a manifest resource, trying the current UI
 * culture's satellite assembly, then its parent culture, then the main assembly, and finally the
 * main assembly under the prefix. ResolveUri feeds it absolute URIs, using the assembly's location
 * as the base when none is given.
 */
using System;
using System.Globalization;
using System.Net;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Brirelio.Elm.Viewgen.Shared {
 /// <summary>
 /// Helper class to looking up/resolving .xsl data that might reside in a .net assembly.
 /// </summary>
 public class XmlResourceResolver: XmlResolver {

  private readonly Assembly assembly;
  private readonly Type type;
  private readonly string prefix;

  public XmlResourceResolver(Type type) {
   this.assembly = type.Assembly;
   this.type = type;
  }

  public XmlResourceResolver(Type type, string prefix) {
   this.assembly = type.Assembly;
   this.type = type;
   this.prefix = prefix;
  }

  /// <summary>
  /// Assigning credentials throws, so this resolver cannot be given any.
  /// </summary>
  public override ICredentials Credentials {
   set { throw new NotSupportedException(); }
  }

  public override Uri ResolveUri(Uri baseUri, string relativeUri) {
   if (baseUri == null) {
    // We'll just assume the base URI is the assembly.
    baseUri = new Uri(assembly.Location);
   }
   return base.ResolveUri(baseUri, relativeUri);
  }

  public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn) {
   string absolutePath = absoluteUri.AbsolutePath;
   if (File.Exists(absolutePath)) {
    return new FileStream(absolutePath, FileMode.Open, FileAccess.Read, FileShare.Read);
   }

   string baseName = Path.GetFileName(absolutePath);
   CultureInfo culture = CultureInfo.CurrentUICulture;
   Stream stream = GetManifestResourceStream(culture, baseName);
   // Neutral cultures skip the parent step; a specific culture such as de-CH falls back to de.
   if (stream == null && !culture.IsNeutralCulture) {
    stream = GetManifestResourceStream(culture.Parent, baseName);
   }
   if (stream == null) {
    stream = GetManifestResourceStream(baseName);
   }
   if (stream == null && prefix != null) {
    // With prefix "Schema" and file a.xsd, the resource looked up is Schema.a.xsd, scoped by the
    // type's namespace.
    stream = GetManifestResourceStream(prefix + "." + baseName);
   }
   if (stream == null) {
    // Failure throws rather than returning null, so a missing entity stops the XML load.
    throw new FileNotFoundException(null, baseName);
   }

   return stream;
  }

  /// <summary>
  /// A missing satellite assembly throws FileNotFoundException; returning null lets GetEntity try
  /// the next fallback.
  /// </summary>
  private Stream GetManifestResourceStream(CultureInfo culture, string name) {
   try {
    return assembly.GetSatelliteAssembly(culture).GetManifestResourceStream(type, name);
   }
   catch (FileNotFoundException) {
    return null;
   }
  }

  /// <summary>
  /// XmlValidator calls this directly with full prefixed names to load its root schemas.
  /// </summary>
  public virtual Stream GetManifestResourceStream(string name) {
   return assembly.GetManifestResourceStream(type, name);
  }
 }
}
