// Stand-in for MsgPack's ObjectPacker (the MessagePack serializer for Unity): Pack and Unpack hand
// on to the MessagePack package, contractless, so plain classes with public fields or properties
// round-trip without attributes.
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack {
	public class ObjectPacker {
		private static readonly MessagePackSerializerOptions options = ContractlessStandardResolver.Options;

		public byte[] Pack(object o) {
			return MessagePackSerializer.Serialize(o == null ? typeof(object) : o.GetType(), o, options);
		}

		public T Unpack<T>(byte[] buf) {
			return MessagePackSerializer.Deserialize<T>(buf, options);
		}
	}
}
