/*
 * Describes a set of resources: an update time, a root URL and an array of ResourceLink. It
 * registers that layout with TypeRepository for access by index. Get and Set map indices 0, 1 and
 * 2 to update_time, root_url and resource_links. No field is numeric, so the Number accessor has
 * no cases.
 */
using System;
using GeneratedCommon.Reflection;

namespace GeneratedCommon.CommonTypes.Resources
{
	public class ResourceContainer : IRecordAccessor, IRecordNumberAccessor
	{
		private DateTimeOffset _UpdateTime;
		private string _RootUrl;
		private ResourceLink[] _ResourceLinks;

		public DateTimeOffset UpdateTime
		{
			get => _UpdateTime;
			set => _UpdateTime = value;
		}

		public string RootUrl
		{
			get => _RootUrl;
			set => _RootUrl = value;
		}

		public ResourceLink[] ResourceLinks
		{
			get => _ResourceLinks;
			set => _ResourceLinks = value;
		}

		/// <summary>
		/// The factory registered in the static constructor calls this constructor to create an
		/// empty instance before the fields are set by index.
		/// </summary>
		public ResourceContainer()
		{
		}

		public ResourceContainer(DateTimeOffset updateTime = default(DateTimeOffset), string rootUrl = null, ResourceLink[] resourceLinks = null)
		{
			UpdateTime = updateTime;
			RootUrl = rootUrl;
			ResourceLinks = resourceLinks;
		}

		static ResourceContainer() => TypeRepository.Register(typeof(ResourceContainer), new ComplexTypeInfo(typeof(ResourceContainer), new[]{new RecordFieldInfo(typeof(DateTimeOffset), "update_time", 0, false), new RecordFieldInfo(typeof(string), "root_url", 1, false), new RecordFieldInfo(typeof(ResourceLink[]), "resource_links", 2, false)}, 1019284264, () => new ResourceContainer(), null));
			
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return UpdateTime;
				case 1: return RootUrl;
				case 2: return ResourceLinks;
				// An unknown index reads as null.
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
			}
			// No field is numeric, so every index gives a default Number.
			return new GeneratedCommon.Serialization.Number();
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// value must be a boxed DateTimeOffset, and null throws here. The string and array
				// fields accept null.
				case 0: UpdateTime = (DateTimeOffset)value; break;
				case 1: RootUrl = (string)value; break;
				case 2: ResourceLinks = (ResourceLink[])value; break;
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
