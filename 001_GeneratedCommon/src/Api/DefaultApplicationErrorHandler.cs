/*
 * Writes an ApplicationError as a response body of four zero bytes followed by the factory's
 * serialized error, and reads such a body back. HasError recognises the zero header. ToException
 * skips the header, deserializes the error with the same factory and wraps it in an
 * ApplicationException. Writer and reader must use compatible serializer factories.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Api
{
	public class DefaultApplicationErrorHandler : ApplicationErrorHandler
	{
		private readonly ISerializerFactory _factory;

		/// <param name="confirmRetryAsync">リトライを確認する非同期処理。戻り値にリトライを行うか指定してください。</param>
		public DefaultApplicationErrorHandler(
			ISerializerFactory factory,
			Func<ConfirmRetryArg, Task<bool>> confirmRetryAsync)
			: base(null, null, confirmRetryAsync)
		{
			_factory = factory;
		}

		public void Serialize(ApplicationError error, Stream writeStream)
		{
			Serialize(error, _factory, writeStream);
		}

		public static void Serialize(ApplicationError error, ISerializerFactory factory, Stream writeStream)
		{
			//レスポンスヘッダ
			writeStream.WriteByte(0);
			writeStream.WriteByte(0);
			writeStream.WriteByte(0);
			writeStream.WriteByte(0);
		
			factory.Serialize(error, writeStream);
		}

		/// <summary>
		/// A response of at least four bytes whose first four bytes are all zero counts as an
		/// error. Shorter responses never do.
		/// </summary>
		public override bool HasError(byte[] response)
			=> response.Length >= 4 &&
			response[0] == 0 &&
			response[1] == 0 &&
			response[2] == 0 &&
			response[3] == 0;

		public override Exception ToException(byte[] error)
		{
			// A null array gives null rather than an exception.
			if (error == null) return null;
			using (var reader = _factory.GetDeserializer(new ArraySegment<byte>(error, 4, error.Length - 4)))
			{
				var er = (ApplicationError)reader.Deserialize(typeof(ApplicationError));
				return er.ToException();
			}
		}
	}
}
