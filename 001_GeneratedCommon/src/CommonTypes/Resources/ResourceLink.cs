/*
 * Describes one resource as a version and a URL, registered with TypeRepository for access by
 * index. It derives a MIME content type from the URL's file extension. Index 0 is version and
 * index 1 is url.
 */
using System;
using System.IO;
using GeneratedCommon.Reflection;

namespace GeneratedCommon.CommonTypes.Resources
{
	public class ResourceLink : IResourceInfo, IRecordAccessor, IRecordNumberAccessor
	{
		private string _Version;
		private string _Url;

		public string ContentType
		{
			get
			{
				// The match is case-sensitive on the extension that Path.GetExtension returns, so
				// .PNG, .jpg, a null URL or an unlisted extension gives null.
				switch (Path.GetExtension(Url))
				{
					case ".unity3d":
						return "application/vnd.unity";
					case ".png":
						return "image/png";
					case ".jpeg":
						return "image/jpeg";
					case ".gif":
						return "image/gif";
					// These three extensions share the generic binary content type.
					case ".usm":
					case ".acb":
					case ".mp4":
						return "application/octet-stream";
				}
				return null;
			}
		}

		public string Version
		{
			get => _Version;
			set => _Version = value;
		}

		public string Url
		{
			get => _Url;
			set => _Url = value;
		}

		public ResourceLink()
		{
		}

		public ResourceLink(string version = null, string url = null)
		{
			Version = version;
			Url = url;
		}

		static ResourceLink() => TypeRepository.Register(typeof(ResourceLink), new ComplexTypeInfo(typeof(ResourceLink), new[]{new RecordFieldInfo(typeof(string), "version", 0, false), new RecordFieldInfo(typeof(string), "url", 1, false)}, -914259105, () => new ResourceLink(), null));

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Version;
				case 1: return Url;
			}
			// An unknown index reads as null.
			return null;
		}

		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
			}
			// Neither field is numeric, so every index gives a default Number.
			return new GeneratedCommon.Serialization.Number();
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// A non-string value throws InvalidCastException, while null is accepted.
				case 0: Version = (string)value; break;
				case 1: Url = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
			}
		}
	}
}
