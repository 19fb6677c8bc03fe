/*
 * Holds an error record from the server as a type and a message. The static constructor registers
 * the record's layout with TypeRepository so the serializers can find it. The accessors map field
 * index 0 to Type and index 1 to Message. Type is flagged as a number field, so it is also read
 * and written as an int through GetNumber and SetNumber; Message goes only through Get and Set.
 */
using GeneratedCommon.Reflection;

namespace GeneratedCommon.Api
{
	/// <summary>
	/// The error record the server sends in place of a response.
	/// </summary>
	public class ApplicationError : IRecordAccessor, IRecordNumberAccessor
	{
		private ApplicationErrorType _Type;
		private string _Message;

		public ApplicationErrorType Type
		{
			get => _Type;
			set => _Type = value;
		}

		public string Message
		{
			get => _Message;
			set => _Message = value;
		}

		public ApplicationError(ApplicationErrorType type = default(ApplicationErrorType), string message = null)
		{
			_Type = type;
			_Message = message;
		}

		/// <summary>
		/// The field indices here must match the accessor switches: "type" is 0 and flagged as a
		/// number, "message" is 1.
		/// </summary>
		static ApplicationError() => TypeRepository.Register(typeof(ApplicationError), new ComplexTypeInfo(typeof(ApplicationError), new[]{new RecordFieldInfo(typeof(ApplicationErrorType), "type", 0, true), new RecordFieldInfo(typeof(string), "message", 1, false)}, 1436902165, () => new ApplicationError(), null));

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Type;
				case 1: return Message;
				// An unknown index reads as null, and Set and SetNumber ignore it.
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (int)Type;
				default: return new GeneratedCommon.Serialization.Number();
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Type = (ApplicationErrorType)value; break;
				case 1: Message = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: Type = (ApplicationErrorType)(int)value; break;
			}
		}
	}
}
