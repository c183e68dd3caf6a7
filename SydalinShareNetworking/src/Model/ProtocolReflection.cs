/*
 * Builds and exposes the protobuf file descriptor that describes the networking message model, so
 * the generated message classes can support reflection-based features such as descriptor lookup
 * and JSON formatting. A static constructor decodes a serialized descriptor embedded as Base64
 * text and hands it to the protobuf runtime, together with a table binding each generated CLR type
 * to its parser, property names, oneof names and nested enums. Nothing here is mutable after
 * construction, and the descriptor declares no dependencies on other proto files.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Sydalin.Share.Networking.Model {
  /// <summary>Holder for reflection information generated from protocol.proto</summary>
  public static class ProtocolReflection {

    #region Descriptor
    /// <summary>File descriptor for protocol.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property triggers the static constructor first, so callers get a fully built
      // descriptor and never see the field unset.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, in the static constructor, and read only through the Descriptor
    /// property.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The language runs this once per application domain, before the first access to any static
    /// member of the class, so the descriptor is built lazily and without explicit locking.
    /// </summary>
    static ProtocolReflection() {
      // The Base64 pieces are joined and decoded into the serialized FileDescriptorProto bytes;
      // the text must stay byte-for-byte intact, because any change makes the decode or the later
      // descriptor parse fail with an exception.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5wcm90b2NvbC5wcm90bxIeTHVtaW5hci5TaGFyZS5OZXR3b3JraW5nLk1v",
            "ZGVsIpwHCgdNZXNzYWdlEkEKBFR5cGUYASABKA4yMy5MdW1pbmFyLlNoYXJl",
            "Lk5ldHdvcmtpbmcuTW9kZWwuTWVzc2FnZS5NZXNzYWdlVHlwZRIXCg9Qcm90",
            "b2NvbFZlcnNpb24YAiABKAUSRwoRQ29ubmVjdGlvblBheWxvYWQYAyABKAsy",
            "Ki5MdW1pbmFyLlNoYXJlLk5ldHdvcmtpbmcuTW9kZWwuQ29ubmVjdGlvbkgA",
            "Ek8KFVRyYW5zZmVySGVhZGVyUGF5bG9hZBgEIAEoCzIuLkx1bWluYXIuU2hh",
            "cmUuTmV0d29ya2luZy5Nb2RlbC5UcmFuc2ZlckhlYWRlckgAEkcKEUZpbGVI",
            "ZWFkZXJQYXlsb2FkGAUgASgLMiouTHVtaW5hci5TaGFyZS5OZXR3b3JraW5n",
            "Lk1vZGVsLkZpbGVIZWFkZXJIABJNChRGaWxlRGF0YUNodW5rUGF5bG9hZBgG",
            "IAEoCzItLkx1bWluYXIuU2hhcmUuTmV0d29ya2luZy5Nb2RlbC5GaWxlRGF0",
            "YUNodW5rSAASPQoMRW1wdHlQYXlsb2FkGAcgASgLMiUuTHVtaW5hci5TaGFy",
            "ZS5OZXR3b3JraW5nLk1vZGVsLkVtcHR5SAASTQoUVHJhbnNmZXJBYm9ydFBh",
            "eWxvYWQYCCABKAsyLS5MdW1pbmFyLlNoYXJlLk5ldHdvcmtpbmcuTW9kZWwu",
            "VHJhbnNmZXJBYm9ydEgAElcKGUNvbm5lY3Rpb25SZXNwb25zZVBheWxvYWQY",
            "CSABKAsyMi5MdW1pbmFyLlNoYXJlLk5ldHdvcmtpbmcuTW9kZWwuQ29ubmVj",
            "dGlvblJlc3BvbnNlSAASTwoVTWlycm9yUmVzcG9uc2VQYXlsb2FkGAogASgL",
            "Mi4uTHVtaW5hci5TaGFyZS5OZXR3b3JraW5nLk1vZGVsLk1pcnJvclJlc3Bv",
            "bnNlSAAiwgEKC01lc3NhZ2VUeXBlEg4KCkNvbm5lY3Rpb24QABISCg5UcmFu",
            "c2ZlckhlYWRlchABEg4KCkZpbGVIZWFkZXIQAhIRCg1GaWxlRGF0YUNodW5r",
            "EAMSEAoMQ29uZmlybWF0aW9uEAUSCQoFQWJvcnQQBhIWChJDb25uZWN0aW9u",
            "UmVzcG9uc2UQBxINCglLZWVwQWxpdmUQCBIUChBNaXJyb3JpbmdSZXN1bWVk",
            "EAoSEgoOTWlycm9yaW5nRW5kZWQQC0IGCgREYXRhIgcKBUVtcHR5Ij8KCkNv",
            "bm5lY3Rpb24SEgoKRGV2aWNlTmFtZRgBIAEoCRIdChVJbnRlcnJ1cHRlZFRy",
            "YW5zZmVySWQYAiABKAkixwEKDlRyYW5zZmVySGVhZGVyEhEKCUZpbGVDb3Vu",
            "dBgBIAEoBRIRCglUb3RhbFNpemUYAiABKAMSSQoEVHlwZRgDIAEoDjI7Lkx1",
            "bWluYXIuU2hhcmUuTmV0d29ya2luZy5Nb2RlbC5UcmFuc2ZlckhlYWRlci5U",
            "cmFuc2ZlclR5cGUSCgoCSWQYBCABKAkiOAoMVHJhbnNmZXJUeXBlEgsKB0Rl",
            "ZmF1bHQQABIKCgZNaXJyb3IQARIPCgtNaXJyb3JTaGFyZRACIjkKCkZpbGVI",
            "ZWFkZXISDAoEU2l6ZRgBIAEoAxIKCgJJZBgCIAEoCRIRCglFeHRlbnNpb24Y",
            "AyABKAkiKQoNRmlsZURhdGFDaHVuaxIMCgREYXRhGAEgASgMEgoKAklkGAIg",
            "ASgJIhsKDVRyYW5zZmVyQWJvcnQSCgoCSWQYASABKAkiegoSQ29ubmVjdGlv",
            "blJlc3BvbnNlEiEKGUFjY2VwdEludGVycnVwdGVkVHJhbnNmZXIYASABKAgS",
            "EgoKRGVza3RvcFVJRBgCIAEoCRIXCg9EZXNrdG9wQnVuZGxlSWQYAyABKAkS",
            "FAoMQ29ubmVjdGlvbklkGAQgASgJIjoKDk1pcnJvclJlc3BvbnNlEhMKC1Bh",
            "dXNlTWlycm9yGAEgASgIEhMKC1NoYXJlTWlycm9yGAIgASgIYgZwcm90bzM="));
      // The empty dependency array means the descriptor resolves no imported files. The runtime
      // pairs the message descriptors with the type-info entries by position, and each
      // property-name array with fields in declaration order, so entries must keep the order of
      // the embedded descriptor. Message lists its ten payload properties and one oneof named
      // Data, so at most one payload property holds a value at a time. Message and TransferHeader
      // also register their nested enums MessageType and TransferType. Empty passes no property
      // names because it has no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.Message), global::Sydalin.Share.Networking.Model.Message.Parser, new[]{ "Type", "ProtocolVersion", "ConnectionPayload", "TransferHeaderPayload", "FileHeaderPayload", "FileDataChunkPayload", "EmptyPayload", "TransferAbortPayload", "ConnectionResponsePayload", "MirrorResponsePayload" }, new[]{ "Data" }, new[]{typeof(global::Sydalin.Share.Networking.Model.Message.Types.MessageType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.Empty), global::Sydalin.Share.Networking.Model.Empty.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.Connection), global::Sydalin.Share.Networking.Model.Connection.Parser, new[]{ "DeviceName", "InterruptedTransferId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.TransferHeader), global::Sydalin.Share.Networking.Model.TransferHeader.Parser, new[]{ "FileCount", "TotalSize", "Type", "Id" }, null, new[]{typeof(global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.FileHeader), global::Sydalin.Share.Networking.Model.FileHeader.Parser, new[]{ "Size", "Id", "Extension" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.FileDataChunk), global::Sydalin.Share.Networking.Model.FileDataChunk.Parser, new[]{ "Data", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.TransferAbort), global::Sydalin.Share.Networking.Model.TransferAbort.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.ConnectionResponse), global::Sydalin.Share.Networking.Model.ConnectionResponse.Parser, new[]{ "AcceptInterruptedTransfer", "DesktopUID", "DesktopBundleId", "ConnectionId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sydalin.Share.Networking.Model.MirrorResponse), global::Sydalin.Share.Networking.Model.MirrorResponse.Parser, new[]{ "PauseMirror", "ShareMirror" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
