/*
 * Defines the protocol-buffer wire types for the sharing protocol's envelope. Message carries a
 * MessageType, an integer protocol version, and at most one payload chosen from a oneof of eight
 * message kinds; the payload is tracked by the pair data_ and dataCase_. Writing goes WriteTo →
 * WriteRawMessage → InternalWriteTo, and reading goes Parser or MergeFrom(CodedInputStream) →
 * ReadRawMessage → InternalMergeFrom. CalculateSize must count exactly the bytes InternalWriteTo
 * emits. Fields at their default value are skipped on write, and tags the switch does not
 * recognize are kept in _unknownFields so they survive a round trip. Empty has no fields of its
 * own and serves as one of the payload choices.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Sydalin.Share.Networking.Model {
#region Messages
/// <summary>
/// Envelope for every protocol message. Nothing here ties Type to DataCase, so a message can carry
/// any Type with any payload, or with no payload at all.
/// </summary>
public sealed class Message : pb::IMessage<Message>
    , pb::IBufferMessage
{
    /// <summary>
    /// One shared parser whose factory creates a fresh Message for each parse, so parsed messages
    /// never share state.
    /// </summary>
    private static readonly pb::MessageParser<Message> _parser = new pb::MessageParser<Message>(() => new Message());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged. Every method that uses it checks for
    /// null or passes it to UnknownFieldSet helpers that accept null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Each non-None value equals the field number of its payload field, so 3 is connectionPayload
    /// and 10 is mirrorResponsePayload. None (0) means no payload is set.
    /// </summary>
    public enum DataOneofCase {
        None = 0,
        ConnectionPayload = 3,
        TransferHeaderPayload = 4,
        FileHeaderPayload = 5,
        FileDataChunkPayload = 6,
        EmptyPayload = 7,
        TransferAbortPayload = 8,
        ConnectionResponsePayload = 9,
        MirrorResponsePayload = 10,
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
        /// <summary>
        /// Members map to the integers sent on the wire. 4 and 9 have no name, but a value read
        /// from the wire is cast without any check, so such integers still come back as a
        /// MessageType.
        /// </summary>
        public enum MessageType {
            /// <summary>
            /// Connection is 0, the default. A message whose Type is Connection omits the type
            /// field when written, and any message with no type field reads back as Connection.
            /// </summary>
            [pbr::OriginalName("Connection")] Connection = 0,
            [pbr::OriginalName("TransferHeader")] TransferHeader = 1,
            [pbr::OriginalName("FileHeader")] FileHeader = 2,
            [pbr::OriginalName("FileDataChunk")] FileDataChunk = 3,
            [pbr::OriginalName("Confirmation")] Confirmation = 5,
            [pbr::OriginalName("Abort")] Abort = 6,
            [pbr::OriginalName("ConnectionResponse")] ConnectionResponse = 7,
            [pbr::OriginalName("KeepAlive")] KeepAlive = 8,
            [pbr::OriginalName("MirroringResumed")] MirroringResumed = 10,
            [pbr::OriginalName("MirroringEnded")] MirroringEnded = 11,
        }
    }

    /// <summary>
    /// Entry point for parsing, e.g. Message.Parser.ParseFrom(bytes). Each call builds a new
    /// Message through the factory in _parser.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Message> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
        // Relies on Message being the first message type in the reflection descriptor; Empty uses
        // index 1.
        get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Message() {
    }

    /// <summary>
    /// Deep copy: the scalars are copied by value, and the active payload and the unknown fields
    /// are cloned, so later edits to either object do not reach the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Message(Message other) : this() {
        type_ = other.type_;
        protocolVersion_ = other.protocolVersion_;
        // Only the active payload is cloned. With DataOneofCase.None nothing is assigned, and the
        // copy also stays at None.
        switch (other.DataCase) {
          case DataOneofCase.ConnectionPayload:
            ConnectionPayload = other.ConnectionPayload.Clone();
            break;
          case DataOneofCase.TransferHeaderPayload:
            TransferHeaderPayload = other.TransferHeaderPayload.Clone();
            break;
          case DataOneofCase.FileHeaderPayload:
            FileHeaderPayload = other.FileHeaderPayload.Clone();
            break;
          case DataOneofCase.FileDataChunkPayload:
            FileDataChunkPayload = other.FileDataChunkPayload.Clone();
            break;
          case DataOneofCase.EmptyPayload:
            EmptyPayload = other.EmptyPayload.Clone();
            break;
          case DataOneofCase.TransferAbortPayload:
            TransferAbortPayload = other.TransferAbortPayload.Clone();
            break;
          case DataOneofCase.ConnectionResponsePayload:
            ConnectionResponsePayload = other.ConnectionResponsePayload.Clone();
            break;
          case DataOneofCase.MirrorResponsePayload:
            MirrorResponsePayload = other.MirrorResponsePayload.Clone();
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Message Clone() {
      // Same deep copy as the copy constructor.
      return new Message(this);
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 1;
    /// <summary>
    /// Starts at Connection (0), the value that is never serialized.
    /// </summary>
    private global::Sydalin.Share.Networking.Model.Message.Types.MessageType type_ = global::Sydalin.Share.Networking.Model.Message.Types.MessageType.Connection;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.Message.Types.MessageType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "protocolVersion" field.</summary>
    public const int ProtocolVersionFieldNumber = 2;
    /// <summary>
    /// 0 is both the default and the "not present" value. A message with ProtocolVersion 0 writes
    /// no version field.
    /// </summary>
    private int protocolVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ProtocolVersion {
      get { return protocolVersion_; }
      set {
        protocolVersion_ = value;
      }
    }

    /// <summary>Field number for the "connectionPayload" field.</summary>
    public const int ConnectionPayloadFieldNumber = 3;
    /// <summary>
    /// The getter casts data_ only when the active case matches, so reading a payload that is not
    /// active returns null instead of throwing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.Connection ConnectionPayload {
      get { return dataCase_ == DataOneofCase.ConnectionPayload ? (global::Sydalin.Share.Networking.Model.Connection) data_ : null; }
      set {
        // Assigning null sets the case to None whichever payload was active. For example,
        // ConnectionPayload = null also clears an active FileHeaderPayload.
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.ConnectionPayload;
      }
    }

    /// <summary>Field number for the "transferHeaderPayload" field.</summary>
    public const int TransferHeaderPayloadFieldNumber = 4;
    /// <summary>
    /// Same oneof pattern as ConnectionPayload. Assigning a non-null value replaces any other
    /// active payload.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.TransferHeader TransferHeaderPayload {
      get { return dataCase_ == DataOneofCase.TransferHeaderPayload ? (global::Sydalin.Share.Networking.Model.TransferHeader) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.TransferHeaderPayload;
      }
    }

    /// <summary>Field number for the "fileHeaderPayload" field.</summary>
    public const int FileHeaderPayloadFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.FileHeader FileHeaderPayload {
      get { return dataCase_ == DataOneofCase.FileHeaderPayload ? (global::Sydalin.Share.Networking.Model.FileHeader) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.FileHeaderPayload;
      }
    }

    /// <summary>Field number for the "fileDataChunkPayload" field.</summary>
    public const int FileDataChunkPayloadFieldNumber = 6;
    /// <summary>
    /// Same oneof pattern. A chunk payload is read and written as one length-prefixed submessage
    /// (tag 50).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.FileDataChunk FileDataChunkPayload {
      get { return dataCase_ == DataOneofCase.FileDataChunkPayload ? (global::Sydalin.Share.Networking.Model.FileDataChunk) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.FileDataChunkPayload;
      }
    }

    /// <summary>Field number for the "emptyPayload" field.</summary>
    public const int EmptyPayloadFieldNumber = 7;
    /// <summary>
    /// Same oneof pattern, with the field-less Empty type. Setting it still marks the oneof as
    /// active, so it is distinguishable from None.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.Empty EmptyPayload {
      get { return dataCase_ == DataOneofCase.EmptyPayload ? (global::Sydalin.Share.Networking.Model.Empty) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.EmptyPayload;
      }
    }

    /// <summary>Field number for the "transferAbortPayload" field.</summary>
    public const int TransferAbortPayloadFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.TransferAbort TransferAbortPayload {
      get { return dataCase_ == DataOneofCase.TransferAbortPayload ? (global::Sydalin.Share.Networking.Model.TransferAbort) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.TransferAbortPayload;
      }
    }

    /// <summary>Field number for the "connectionResponsePayload" field.</summary>
    public const int ConnectionResponsePayloadFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.ConnectionResponse ConnectionResponsePayload {
      get { return dataCase_ == DataOneofCase.ConnectionResponsePayload ? (global::Sydalin.Share.Networking.Model.ConnectionResponse) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.ConnectionResponsePayload;
      }
    }

    /// <summary>Field number for the "mirrorResponsePayload" field.</summary>
    public const int MirrorResponsePayloadFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.MirrorResponse MirrorResponsePayload {
      get { return dataCase_ == DataOneofCase.MirrorResponsePayload ? (global::Sydalin.Share.Networking.Model.MirrorResponse) data_ : null; }
      set {
        data_ = value;
        dataCase_ = value == null ? DataOneofCase.None : DataOneofCase.MirrorResponsePayload;
      }
    }

    /// <summary>
    /// Holds the one active payload as object. Its meaning comes only from dataCase_, and the two
    /// are always updated together by the setters and ClearData.
    /// </summary>
    private object data_;
    /// <summary>Enum of possible cases for the "data" oneof.</summary>
    private DataOneofCase dataCase_ = DataOneofCase.None;
    /// <summary>
    /// Reports which payload is active. Callers should switch on this before reading a payload
    /// property, since inactive ones read as null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataOneofCase DataCase {
      get { return dataCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearData() {
      // Resetting both fields keeps the rule that a non-None case always pairs with a non-null
      // data_.
      dataCase_ = DataOneofCase.None;
      data_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any non-Message argument, and the typed overload returns false
      // for null.
      return Equals(other as Message);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Message other) {
      // A null argument is never equal. The reference check below skips the field-by-field
      // comparison when comparing an object with itself.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Type != other.Type) return false;
      if (ProtocolVersion != other.ProtocolVersion) return false;
      // Inactive payloads read as null, so these eight checks compare only the active payloads.
      // object.Equals treats two nulls as equal and calls the payload's own Equals otherwise.
      if (!object.Equals(ConnectionPayload, other.ConnectionPayload)) return false;
      if (!object.Equals(TransferHeaderPayload, other.TransferHeaderPayload)) return false;
      if (!object.Equals(FileHeaderPayload, other.FileHeaderPayload)) return false;
      if (!object.Equals(FileDataChunkPayload, other.FileDataChunkPayload)) return false;
      if (!object.Equals(EmptyPayload, other.EmptyPayload)) return false;
      if (!object.Equals(TransferAbortPayload, other.TransferAbortPayload)) return false;
      if (!object.Equals(ConnectionResponsePayload, other.ConnectionResponsePayload)) return false;
      if (!object.Equals(MirrorResponsePayload, other.MirrorResponsePayload)) return false;
      if (DataCase != other.DataCase) return false;
      // Unknown fields count toward equality, so two messages with the same known fields but
      // different unknown bytes are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Default-valued scalars are left out of the hash, matching how they are left out of the
      // wire form. Equal messages, by Equals above, therefore produce equal hashes.
      int hash = 1;
      if (Type != global::Sydalin.Share.Networking.Model.Message.Types.MessageType.Connection) hash ^= Type.GetHashCode();
      if (ProtocolVersion != 0) hash ^= ProtocolVersion.GetHashCode();
      // At most one of these eight lines contributes, since dataCase_ holds a single value.
      if (dataCase_ == DataOneofCase.ConnectionPayload) hash ^= ConnectionPayload.GetHashCode();
      if (dataCase_ == DataOneofCase.TransferHeaderPayload) hash ^= TransferHeaderPayload.GetHashCode();
      if (dataCase_ == DataOneofCase.FileHeaderPayload) hash ^= FileHeaderPayload.GetHashCode();
      if (dataCase_ == DataOneofCase.FileDataChunkPayload) hash ^= FileDataChunkPayload.GetHashCode();
      if (dataCase_ == DataOneofCase.EmptyPayload) hash ^= EmptyPayload.GetHashCode();
      if (dataCase_ == DataOneofCase.TransferAbortPayload) hash ^= TransferAbortPayload.GetHashCode();
      if (dataCase_ == DataOneofCase.ConnectionResponsePayload) hash ^= ConnectionResponsePayload.GetHashCode();
      if (dataCase_ == DataOneofCase.MirrorResponsePayload) hash ^= MirrorResponsePayload.GetHashCode();
      // XORing the case number also separates an active but empty payload from no payload at all.
      hash ^= (int) dataCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the protobuf JSON form for logging and debugging. It is not meant to be parsed
      // back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Delegates to the buffer-based path, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is (field 1 << 3) | wire type 0 (varint). The tag is written only when Type is not
      // Connection.
      if (Type != global::Sydalin.Share.Networking.Model.Message.Types.MessageType.Connection) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Type);
      }
      if (ProtocolVersion != 0) {
        // Tag 16 is (field 2 << 3) | 0. A negative version is still written, as a 10-byte varint,
        // as int32 requires.
        output.WriteRawTag(16);
        output.WriteInt32(ProtocolVersion);
      }
      // At most one payload block runs. Each tag is (field number << 3) | 2 for length-delimited,
      // e.g. field 3 gives 26 and field 10 gives 82.
      if (dataCase_ == DataOneofCase.ConnectionPayload) {
        output.WriteRawTag(26);
        output.WriteMessage(ConnectionPayload);
      }
      if (dataCase_ == DataOneofCase.TransferHeaderPayload) {
        output.WriteRawTag(34);
        output.WriteMessage(TransferHeaderPayload);
      }
      if (dataCase_ == DataOneofCase.FileHeaderPayload) {
        output.WriteRawTag(42);
        output.WriteMessage(FileHeaderPayload);
      }
      if (dataCase_ == DataOneofCase.FileDataChunkPayload) {
        output.WriteRawTag(50);
        output.WriteMessage(FileDataChunkPayload);
      }
      if (dataCase_ == DataOneofCase.EmptyPayload) {
        // An EmptyPayload with no unknown fields still writes two bytes, tag 58 and a length of 0,
        // so the receiver sees the oneof as set.
        output.WriteRawTag(58);
        output.WriteMessage(EmptyPayload);
      }
      if (dataCase_ == DataOneofCase.TransferAbortPayload) {
        output.WriteRawTag(66);
        output.WriteMessage(TransferAbortPayload);
      }
      if (dataCase_ == DataOneofCase.ConnectionResponsePayload) {
        output.WriteRawTag(74);
        output.WriteMessage(ConnectionResponsePayload);
      }
      if (dataCase_ == DataOneofCase.MirrorResponsePayload) {
        output.WriteRawTag(82);
        output.WriteMessage(MirrorResponsePayload);
      }
      // Unknown fields are written after all known fields, in the order they were read or merged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo field for field. Every tag here is below 128, so each costs one
      // byte, hence the 1 +. For example, ProtocolVersion 3 adds 1 + 1 = 2 bytes.
      int size = 0;
      if (Type != global::Sydalin.Share.Networking.Model.Message.Types.MessageType.Connection) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (ProtocolVersion != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ProtocolVersion);
      }
      if (dataCase_ == DataOneofCase.ConnectionPayload) {
        // ComputeMessageSize includes the length prefix plus the submessage's own CalculateSize,
        // so a payload of 5 bytes adds 1 + 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ConnectionPayload);
      }
      if (dataCase_ == DataOneofCase.TransferHeaderPayload) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransferHeaderPayload);
      }
      if (dataCase_ == DataOneofCase.FileHeaderPayload) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FileHeaderPayload);
      }
      if (dataCase_ == DataOneofCase.FileDataChunkPayload) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FileDataChunkPayload);
      }
      if (dataCase_ == DataOneofCase.EmptyPayload) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EmptyPayload);
      }
      if (dataCase_ == DataOneofCase.TransferAbortPayload) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransferAbortPayload);
      }
      if (dataCase_ == DataOneofCase.ConnectionResponsePayload) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ConnectionResponsePayload);
      }
      if (dataCase_ == DataOneofCase.MirrorResponsePayload) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MirrorResponsePayload);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Message other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default scalars overwrite. A merge can therefore never reset Type back to
      // Connection or ProtocolVersion back to 0.
      if (other.Type != global::Sydalin.Share.Networking.Model.Message.Types.MessageType.Connection) {
        Type = other.Type;
      }
      if (other.ProtocolVersion != 0) {
        ProtocolVersion = other.ProtocolVersion;
      }
      // If both messages hold the same payload kind, the source is merged into the existing
      // payload. If this message holds a different kind, or none, it switches to the source's
      // kind.
      switch (other.DataCase) {
        case DataOneofCase.ConnectionPayload:
          // The getter returns null when another payload is active. The fresh instance assigned
          // here replaces that payload and switches dataCase_ before the merge.
          if (ConnectionPayload == null) {
            ConnectionPayload = new global::Sydalin.Share.Networking.Model.Connection();
          }
          ConnectionPayload.MergeFrom(other.ConnectionPayload);
          break;
        case DataOneofCase.TransferHeaderPayload:
          if (TransferHeaderPayload == null) {
            TransferHeaderPayload = new global::Sydalin.Share.Networking.Model.TransferHeader();
          }
          TransferHeaderPayload.MergeFrom(other.TransferHeaderPayload);
          break;
        case DataOneofCase.FileHeaderPayload:
          if (FileHeaderPayload == null) {
            FileHeaderPayload = new global::Sydalin.Share.Networking.Model.FileHeader();
          }
          FileHeaderPayload.MergeFrom(other.FileHeaderPayload);
          break;
        case DataOneofCase.FileDataChunkPayload:
          if (FileDataChunkPayload == null) {
            FileDataChunkPayload = new global::Sydalin.Share.Networking.Model.FileDataChunk();
          }
          FileDataChunkPayload.MergeFrom(other.FileDataChunkPayload);
          break;
        case DataOneofCase.EmptyPayload:
          if (EmptyPayload == null) {
            EmptyPayload = new global::Sydalin.Share.Networking.Model.Empty();
          }
          EmptyPayload.MergeFrom(other.EmptyPayload);
          break;
        case DataOneofCase.TransferAbortPayload:
          if (TransferAbortPayload == null) {
            TransferAbortPayload = new global::Sydalin.Share.Networking.Model.TransferAbort();
          }
          TransferAbortPayload.MergeFrom(other.TransferAbortPayload);
          break;
        case DataOneofCase.ConnectionResponsePayload:
          if (ConnectionResponsePayload == null) {
            ConnectionResponsePayload = new global::Sydalin.Share.Networking.Model.ConnectionResponse();
          }
          ConnectionResponsePayload.MergeFrom(other.ConnectionResponsePayload);
          break;
        case DataOneofCase.MirrorResponsePayload:
          if (MirrorResponsePayload == null) {
            MirrorResponsePayload = new global::Sydalin.Share.Networking.Model.MirrorResponse();
          }
          MirrorResponsePayload.MergeFrom(other.MirrorResponsePayload);
          break;
      }

      // Unknown fields from the source are added to this message's set, creating the set if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the current state without clearing it first. Parse into a new Message to avoid
      // keeping old values.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // The switch matches whole tags, not field numbers. A known field sent with another wire
          // type, e.g. field 1 as tag 10 ((1 << 3) | 2), also lands in the unknown fields.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The cast does not validate, so an integer with no named member is stored as is.
            Type = (global::Sydalin.Share.Networking.Model.Message.Types.MessageType) input.ReadEnum();
            break;
          }
          case 16: {
            ProtocolVersion = input.ReadInt32();
            break;
          }
          case 26: {
            // If field 3 appears twice, the earlier content is merged into the new builder first,
            // so the later occurrence adds to it. If another payload was active, the builder
            // starts empty and replaces it.
            global::Sydalin.Share.Networking.Model.Connection subBuilder = new global::Sydalin.Share.Networking.Model.Connection();
            if (dataCase_ == DataOneofCase.ConnectionPayload) {
              subBuilder.MergeFrom(ConnectionPayload);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the setter also moves dataCase_ to ConnectionPayload.
            ConnectionPayload = subBuilder;
            break;
          }
          case 34: {
            global::Sydalin.Share.Networking.Model.TransferHeader subBuilder = new global::Sydalin.Share.Networking.Model.TransferHeader();
            if (dataCase_ == DataOneofCase.TransferHeaderPayload) {
              subBuilder.MergeFrom(TransferHeaderPayload);
            }
            input.ReadMessage(subBuilder);
            // Same merge-then-replace step as field 3, for field 4 (tag 34).
            TransferHeaderPayload = subBuilder;
            break;
          }
          case 42: {
            global::Sydalin.Share.Networking.Model.FileHeader subBuilder = new global::Sydalin.Share.Networking.Model.FileHeader();
            if (dataCase_ == DataOneofCase.FileHeaderPayload) {
              subBuilder.MergeFrom(FileHeaderPayload);
            }
            input.ReadMessage(subBuilder);
            FileHeaderPayload = subBuilder;
            break;
          }
          case 50: {
            global::Sydalin.Share.Networking.Model.FileDataChunk subBuilder = new global::Sydalin.Share.Networking.Model.FileDataChunk();
            if (dataCase_ == DataOneofCase.FileDataChunkPayload) {
              subBuilder.MergeFrom(FileDataChunkPayload);
            }
            input.ReadMessage(subBuilder);
            // Same step for file data chunks. Repeated tag-50 occurrences within one message merge
            // into a single chunk rather than forming a list.
            FileDataChunkPayload = subBuilder;
            break;
          }
          case 58: {
            global::Sydalin.Share.Networking.Model.Empty subBuilder = new global::Sydalin.Share.Networking.Model.Empty();
            if (dataCase_ == DataOneofCase.EmptyPayload) {
              subBuilder.MergeFrom(EmptyPayload);
            }
            input.ReadMessage(subBuilder);
            EmptyPayload = subBuilder;
            break;
          }
          case 66: {
            global::Sydalin.Share.Networking.Model.TransferAbort subBuilder = new global::Sydalin.Share.Networking.Model.TransferAbort();
            if (dataCase_ == DataOneofCase.TransferAbortPayload) {
              subBuilder.MergeFrom(TransferAbortPayload);
            }
            input.ReadMessage(subBuilder);
            TransferAbortPayload = subBuilder;
            break;
          }
          case 74: {
            global::Sydalin.Share.Networking.Model.ConnectionResponse subBuilder = new global::Sydalin.Share.Networking.Model.ConnectionResponse();
            if (dataCase_ == DataOneofCase.ConnectionResponsePayload) {
              subBuilder.MergeFrom(ConnectionResponsePayload);
            }
            input.ReadMessage(subBuilder);
            ConnectionResponsePayload = subBuilder;
            break;
          }
          case 82: {
            global::Sydalin.Share.Networking.Model.MirrorResponse subBuilder = new global::Sydalin.Share.Networking.Model.MirrorResponse();
            if (dataCase_ == DataOneofCase.MirrorResponsePayload) {
              subBuilder.MergeFrom(MirrorResponsePayload);
            }
            input.ReadMessage(subBuilder);
            // Last payload case. Tag 82 carries field 10.
            MirrorResponsePayload = subBuilder;
            break;
          }
        }
      }
    }
}

/// <summary>
/// Message with no declared fields. Its serialized form holds only the unknown fields it picked up.
/// </summary>
public sealed class Empty : pb::IMessage<Empty>
    , pb::IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory builds a fresh Empty for each parse.
    /// </summary>
    private static readonly pb::MessageParser<Empty> _parser = new pb::MessageParser<Empty>(() => new Empty());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Empty> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
        // Relies on Empty being the second message type in the reflection descriptor.
        get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Empty() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Empty(Empty other) : this() {
      // The only state is the unknown-field set, so copying means cloning that set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Empty Clone() {
      return new Empty(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Empty);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Empty other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no declared fields, equality depends only on unknown fields, so two freshly built
      // instances are equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // A fresh instance hashes to 1, since there are no fields and no unknown fields.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes nothing unless unknown fields were kept, so a fresh Empty serializes to zero bytes.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Matches InternalWriteTo: 0 for a fresh instance, otherwise the size of the unknown fields.
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Empty other) {
      // Merging from null leaves this instance unchanged. Otherwise only unknown fields are
      // combined.
      if (other == null) {
        return;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the current instance, adding to any unknown fields already held.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Every tag goes to the default branch, so all incoming fields are kept as unknown fields
      // until ReadTag returns 0.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
        }
      }
    }
}

#endregion

}

#endregion Designer generated code
