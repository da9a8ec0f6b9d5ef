/*
 * Serializable success flag with a content object holding messages. `ResponseValidityContent` has
 * no `DataContract` attribute.
 */
using belvaRix.Contracts.Attributes;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	[ProtobufCompatible]
	public class ResponseValidity
	{
		/// <summary>
		/// Leaves `Content` null.
		/// </summary>
		public ResponseValidity() { }

		/// <summary>
		/// Stores the given list as is, so a null list yields null `Messages`.
		/// </summary>
		public ResponseValidity(bool isSuccess, List<string> messages)
		{
			IsSuccess = isSuccess;
			Content = new ResponseValidityContent {
				Messages = messages,
			};
		}

		/// <summary>
		/// Wraps a single message in a one-element list, even when the message is null.
		/// </summary>
		public ResponseValidity(bool isSuccess,
			string message)
		{
			IsSuccess = isSuccess;
			Content = new ResponseValidityContent {
				Messages = new List<string> { message },
			};
		}

		[DataMember(Order = 0)]
		public bool IsSuccess { get; set; }

		[DataMember(Order = 1)]
		public ResponseValidityContent Content { get; set; }
	}

	public class ResponseValidityContent
	{
		public IReadOnlyList<string> Messages { get; set; }
	}
}
