/*
 * Defines seven Protocol Buffers messages: Connection, TransferHeader, FileHeader, FileDataChunk,
 * TransferAbort, ConnectionResponse and MirrorResponse. Each class has the same shape: a shared
 * Parser and Descriptor, a copy constructor behind Clone, properties with proto3 defaults, value
 * Equals and GetHashCode, and a write path (WriteTo into InternalWriteTo) and a read path
 * (MergeFrom into InternalMergeFrom) over the Google.Protobuf buffer API. Fields at their default
 * are never written, so empty, zero and false all read back the same as absent. Tags a class does
 * not recognise are kept in _unknownFields and written back, so such data survives a read and a
 * rewrite.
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
/// Two string fields, DeviceName (1) and InterruptedTransferId (2), both empty by default; an empty
/// value is left off the wire and so cannot be told apart from a missing one.
/// </summary>
public sealed class Connection : pb::IMessage<Connection>
      , pb::IBufferMessage
{
    /// <summary>
    /// One parser instance serves all reads; its factory makes a fresh Connection for each parse,
    /// so parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<Connection> _parser = new pb::MessageParser<Connection>(() => new Connection());
    /// <summary>
    /// Holds fields with tags this class does not recognise; it stays null until such a field is
    /// read or merged, which is why every use below checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Parser.ParseFrom reads a Connection from bytes or a stream and returns a new message on each
    /// call.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Connection> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Taken from ProtocolReflection's file descriptor; index 2 must match this message's place
      // in that file's message list, or reflection and JSON formatting would describe the wrong
      // type.
      get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[2]; }
    }

    /// <summary>
    /// The explicit interface member lets generic protobuf code reach the same static descriptor
    /// through an instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Connection() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Connection(Connection other) : this() {
      // Strings are immutable, so sharing them between copies is enough; only the unknown field
      // set is cloned, so a later merge into one copy cannot reach the other.
      deviceName_ = other.deviceName_;
      interruptedTransferId_ = other.interruptedTransferId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Connection Clone() {
      // After Clone, changes to either message, in known or unknown fields, leave the other
      // unchanged.
      return new Connection(this);
    }

    /// <summary>Field number for the "DeviceName" field.</summary>
    public const int DeviceNameFieldNumber = 1;
    /// <summary>
    /// Starts as empty rather than null, so the Length checks in hashing, writing and sizing never
    /// meet null.
    /// </summary>
    private string deviceName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DeviceName {
      get { return deviceName_; }
      set {
        // Assigning null throws ArgumentNullException; assign an empty string to clear the field
        // instead.
        deviceName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "InterruptedTransferId" field.</summary>
    public const int InterruptedTransferIdFieldNumber = 2;
    private string interruptedTransferId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string InterruptedTransferId {
      get { return interruptedTransferId_; }
      set {
        interruptedTransferId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Null or an object of another type becomes null through as, and so compares unequal.
      return Equals(other as Connection);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Connection other) {
      // Null is never equal, and the same instance is equal at once without comparing fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Strings compare by value, so two messages parsed from the same bytes are equal.
      if (DeviceName != other.DeviceName) return false;
      if (InterruptedTransferId != other.InterruptedTransferId) return false;
      // Unknown fields take part in equality: two messages with the same known fields but
      // different unread data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only non-empty fields, matching the rule that empty
      // equals absent, so equal messages always get equal hashes.
      int hash = 1;
      if (DeviceName.Length != 0) hash ^= DeviceName.GetHashCode();
      if (InterruptedTransferId.Length != 0) hash ^= InterruptedTransferId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON form for logs and debugging, not for sending.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field number order and only when non-empty; a Connection with both
      // strings empty and no unknown fields writes no bytes at all.
      if (DeviceName.Length != 0) {
        // A protobuf tag is the field number shifted left three bits, with the wire type in the
        // low three bits: 10 is (1 << 3) | 2, field 1 as a length-delimited value, so the string
        // follows as a length varint and then its UTF-8 bytes.
        output.WriteRawTag(10);
        output.WriteString(DeviceName);
      }
      if (InterruptedTransferId.Length != 0) {
        // 18 is (2 << 3) | 2: field 2, length-delimited.
        output.WriteRawTag(18);
        output.WriteString(InterruptedTransferId);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, so data this class does not understand
        // is passed on rather than lost.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (DeviceName.Length != 0) {
        // Every field number here is below 16, so each tag fits in one varint byte, hence the 1 +.
        // Example: DeviceName "phone" adds 1 + (1 length byte + 5) = 7 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DeviceName);
      }
      if (InterruptedTransferId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(InterruptedTransferId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // The total must equal what InternalWriteTo emits, since the library uses it to size buffers
      // and length prefixes.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Connection other) {
      // Merging from null does nothing rather than throwing.
      if (other == null) {
        return;
      }
      // Only non-empty values overwrite, so a merge can never clear a field: merging a message
      // whose DeviceName is empty into one holding "phone" keeps "phone".
      if (other.DeviceName.Length != 0) {
        DeviceName = other.DeviceName;
      }
      if (other.InterruptedTransferId.Length != 0) {
        InterruptedTransferId = other.InterruptedTransferId;
      }
      // Unknown fields from other are combined into this message's set, which is created if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom below; fields present in the input overwrite
      // current values, and fields absent from it keep theirs.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; 0 is never a valid tag on
      // the wire.
      while ((tag = input.ReadTag()) != 0) {
      // A wire type of 4 marks the end of a group that belongs to an enclosing reader, so the
      // method returns and leaves that tag to it.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed, including a known field number sent with a different wire type,
            // is kept as an unknown field rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A field repeated on the wire simply overwrites, so the last DeviceName read wins.
            DeviceName = input.ReadString();
            break;
          }
          case 18: {
            // An empty string on the wire sets the field to empty, the same result as if it were
            // absent.
            InterruptedTransferId = input.ReadString();
            break;
          }
        }
      }
    }

}

/// <summary>
/// Four fields: FileCount (1, int32), TotalSize (2, int64), Type (3, enum) and Id (4, string); each
/// is left off the wire at zero, Default or empty. DebuggerDisplay shows the ToString JSON in
/// debugger windows instead of the type name.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class TransferHeader : pb::IMessage<TransferHeader>
      , pb::IBufferMessage
{
    private static readonly pb::MessageParser<TransferHeader> _parser = new pb::MessageParser<TransferHeader>(() => new TransferHeader());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TransferHeader> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TransferHeader() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TransferHeader(TransferHeader other) : this() {
      // All four fields are values or immutable strings, so plain assignment gives an independent
      // copy; only the unknown set is cloned.
      fileCount_ = other.fileCount_;
      totalSize_ = other.totalSize_;
      type_ = other.type_;
      id_ = other.id_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TransferHeader Clone() {
      return new TransferHeader(this);
    }

    /// <summary>Field number for the "FileCount" field.</summary>
    public const int FileCountFieldNumber = 1;
    /// <summary>
    /// The FileCount and TotalSize setters accept any value, negatives included, and nothing here
    /// checks one against the other.
    /// </summary>
    private int fileCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int FileCount {
      get { return fileCount_; }
      set {
        fileCount_ = value;
      }
    }

    /// <summary>Field number for the "TotalSize" field.</summary>
    public const int TotalSizeFieldNumber = 2;
    private long totalSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TotalSize {
      get { return totalSize_; }
      set {
        totalSize_ = value;
      }
    }

    /// <summary>Field number for the "Type" field.</summary>
    public const int TypeFieldNumber = 3;
    /// <summary>
    /// Defaults to Default (0), the value left off the wire, so a header that never sets Type reads
    /// back as Default.
    /// </summary>
    private global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType type_ = global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType.Default;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 4;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as TransferHeader);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TransferHeader other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in field order and the method returns at the first difference; the
      // unknown fields are compared only when all four match.
      if (FileCount != other.FileCount) return false;
      if (TotalSize != other.TotalSize) return false;
      if (Type != other.Type) return false;
      if (Id != other.Id) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Zero numbers and the Default type are skipped, matching their omission on the wire.
      if (FileCount != 0) hash ^= FileCount.GetHashCode();
      // The long hash folds 64 bits into 32, so different sizes can share a hash; Equals still
      // tells them apart.
      if (TotalSize != 0L) hash ^= TotalSize.GetHashCode();
      if (Type != global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType.Default) hash ^= Type.GetHashCode();
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Serialises into the caller's CodedOutputStream; the caller must flush that stream for the
      // bytes to reach what it wraps.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (FileCount != 0) {
        // Tag 8 is (1 << 3) | 0, field 1 as a varint; 16 and 24 below are fields 2 and 3 the same
        // way, and 34 is (4 << 3) | 2, field 4 as a length-delimited string.
        output.WriteRawTag(8);
        // WriteInt32 sign-extends negatives, so a negative count costs ten bytes, and
        // ComputeInt32Size agrees.
        output.WriteInt32(FileCount);
      }
      if (TotalSize != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(TotalSize);
      }
      if (Type != global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType.Default) {
        output.WriteRawTag(24);
        // The enum goes out as its int value; of the values defined here only 1 or 2 are written,
        // since Default is skipped.
        output.WriteEnum((int) Type);
      }
      if (Id.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Id);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (FileCount != 0) {
        // Example: FileCount 3 gives 1 + 1 = 2 bytes; TotalSize 1,000,000 needs 20 bits, a
        // three-byte varint, so it adds 1 + 3 = 4.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(FileCount);
      }
      if (TotalSize != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TotalSize);
      }
      if (Type != global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TransferHeader other) {
      if (other == null) {
        return;
      }
      // Zero counts, a zero size and the Default type in other never overwrite, so a merge cannot
      // reset these fields.
      if (other.FileCount != 0) {
        FileCount = other.FileCount;
      }
      if (other.TotalSize != 0L) {
        TotalSize = other.TotalSize;
      }
      if (other.Type != global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType.Default) {
        Type = other.Type;
      }
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            FileCount = input.ReadInt32();
            break;
          }
          case 16: {
            TotalSize = input.ReadInt64();
            break;
          }
          case 24: {
            // ReadEnum gives an int that is cast without a range check, so a number outside the
            // enum, such as 5, stays in Type as is and is written back unchanged.
            Type = (global::Sydalin.Share.Networking.Model.TransferHeader.Types.TransferType) input.ReadEnum();
            break;
          }
          case 34: {
            Id = input.ReadString();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the TransferHeader message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static partial class Types {
      /// <summary>
      /// The enum values are the wire numbers, and OriginalName keeps the names used by JSON and
      /// reflection; Default must stay 0, since 0 is the value left off the wire.
      /// </summary>
      public enum TransferType {
        [pbr::OriginalName("Default")] Default = 0,
        [pbr::OriginalName("Mirror")] Mirror = 1,
        [pbr::OriginalName("MirrorShare")] MirrorShare = 2,
      }

    }
    #endregion

}

/// <summary>
/// Three fields: Size (1, int64), Id (2, string) and Extension (3, string), each omitted when zero
/// or empty.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class FileHeader : pb::IMessage<FileHeader>
      , pb::IBufferMessage
{
    private static readonly pb::MessageParser<FileHeader> _parser = new pb::MessageParser<FileHeader>(() => new FileHeader());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<FileHeader> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FileHeader() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FileHeader(FileHeader other) : this() {
      size_ = other.size_;
      id_ = other.id_;
      extension_ = other.extension_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FileHeader Clone() {
      return new FileHeader(this);
    }

    /// <summary>Field number for the "Size" field.</summary>
    public const int SizeFieldNumber = 1;
    private long size_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Size {
      get { return size_; }
      set {
        size_ = value;
      }
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 2;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Extension" field.</summary>
    public const int ExtensionFieldNumber = 3;
    /// <summary>
    /// Extension starts empty and is sent like any other string; its format is not checked here.
    /// </summary>
    private string extension_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Extension {
      get { return extension_; }
      set {
        extension_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as FileHeader);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(FileHeader other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Size, then Id, then Extension are compared, stopping at the first mismatch.
      if (Size != other.Size) return false;
      if (Id != other.Id) return false;
      if (Extension != other.Extension) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Size != 0L) hash ^= Size.GetHashCode();
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (Extension.Length != 0) hash ^= Extension.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Size != 0L) {
        // Tag 8 is field 1 as a varint; 18 and 26 below are fields 2 and 3 as length-delimited
        // strings, 26 being (3 << 3) | 2.
        output.WriteRawTag(8);
        output.WriteInt64(Size);
      }
      if (Id.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Id);
      }
      if (Extension.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Extension);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Example: Size 2048 (a two-byte varint), an Id of 36 characters and Extension "jpg" give (1
      // + 2) + (1 + 1 + 36) + (1 + 1 + 3) = 46 bytes.
      int size = 0;
      if (Size != 0L) {
        // A negative Size takes ten varint bytes, the same as WriteInt64 emits, so size and output
        // stay in step.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Size);
      }
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (Extension.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Extension);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(FileHeader other) {
      if (other == null) {
        return;
      }
      // Only non-default values from other replace the current ones.
      if (other.Size != 0L) {
        Size = other.Size;
      }
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      if (other.Extension.Length != 0) {
        Extension = other.Extension;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Read as a 64-bit varint with no range check, so a negative Size parses as sent.
            Size = input.ReadInt64();
            break;
          }
          case 18: {
            Id = input.ReadString();
            break;
          }
          // A varint sent for field 3 carries tag 24, not 26, and so lands in the unknown fields
          // instead of Extension.
          case 26: {
            Extension = input.ReadString();
            break;
          }
        }
      }
    }

}

/// <summary>
/// A block of bytes, Data (1), with a string Id (2); both are omitted when empty.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class FileDataChunk : pb::IMessage<FileDataChunk>
      , pb::IBufferMessage
{
    private static readonly pb::MessageParser<FileDataChunk> _parser = new pb::MessageParser<FileDataChunk>(() => new FileDataChunk());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<FileDataChunk> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FileDataChunk() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FileDataChunk(FileDataChunk other) : this() {
      // ByteString is immutable, so the copy can share the same bytes.
      data_ = other.data_;
      id_ = other.id_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FileDataChunk Clone() {
      return new FileDataChunk(this);
    }

    /// <summary>Field number for the "Data" field.</summary>
    public const int DataFieldNumber = 1;
    /// <summary>
    /// Starts as ByteString.Empty, never null, so Data.Length is always safe to read.
    /// </summary>
    private pb::ByteString data_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString Data {
      get { return data_; }
      set {
        // Null is rejected as for the strings; raw arrays are wrapped with ByteString.CopyFrom
        // before being assigned.
        data_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 2;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as FileDataChunk);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(FileDataChunk other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // ByteString's != compares contents, so two chunks holding the same bytes in different
      // instances are equal.
      if (Data != other.Data) return false;
      if (Id != other.Id) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An empty chunk adds nothing to the hash, consistent with it being left off the wire.
      if (Data.Length != 0) hash ^= Data.GetHashCode();
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // The JSON form shows Data as base64, so large chunks make long log lines.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Data.Length != 0) {
        // Tag 10 is field 1, length-delimited; the bytes follow their length unchanged.
        output.WriteRawTag(10);
        output.WriteBytes(Data);
      }
      if (Id.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Id);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Data.Length != 0) {
        // Example: a 300-byte block needs a two-byte length varint, since 300 is at least 128, so
        // it adds 1 + 2 + 300 = 303 bytes.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Data);
      }
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(FileDataChunk other) {
      if (other == null) {
        return;
      }
      // An empty Data in other does not clear the bytes already here.
      if (other.Data.Length != 0) {
        Data = other.Data;
      }
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A second Data field in the same input replaces the first rather than appending to
            // it.
            Data = input.ReadBytes();
            break;
          }
          case 18: {
            Id = input.ReadString();
            break;
          }
        }
      }
    }

}

/// <summary>
/// A single string field, Id (1); with an empty Id and no unknown fields the message encodes to
/// zero bytes.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class TransferAbort : pb::IMessage<TransferAbort>
      , pb::IBufferMessage
{
    private static readonly pb::MessageParser<TransferAbort> _parser = new pb::MessageParser<TransferAbort>(() => new TransferAbort());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<TransferAbort> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TransferAbort() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TransferAbort(TransferAbort other) : this() {
      id_ = other.id_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TransferAbort Clone() {
      return new TransferAbort(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 1;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as TransferAbort);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(TransferAbort other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equality depends only on Id and the unknown fields.
      if (Id != other.Id) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // With an empty Id and no unknown fields the hash stays 1, the same for every such message.
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Id.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Example: an Id of 36 characters, the length of a Guid string, costs 1 + 1 + 36 = 38 bytes.
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(TransferAbort other) {
      if (other == null) {
        return;
      }
      // Merging an abort with an empty Id keeps the Id already present.
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Extra fields sent beside Id fall to the default branch and are kept, not lost.
            Id = input.ReadString();
            break;
          }
        }
      }
    }

}

/// <summary>
/// Four fields: AcceptInterruptedTransfer (1, bool) and the strings DesktopUID (2), DesktopBundleId
/// (3) and ConnectionId (4); false and empty values are not written.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class ConnectionResponse : pb::IMessage<ConnectionResponse>
      , pb::IBufferMessage
{
    private static readonly pb::MessageParser<ConnectionResponse> _parser = new pb::MessageParser<ConnectionResponse>(() => new ConnectionResponse());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ConnectionResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ConnectionResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ConnectionResponse(ConnectionResponse other) : this() {
      acceptInterruptedTransfer_ = other.acceptInterruptedTransfer_;
      desktopUID_ = other.desktopUID_;
      desktopBundleId_ = other.desktopBundleId_;
      connectionId_ = other.connectionId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ConnectionResponse Clone() {
      return new ConnectionResponse(this);
    }

    /// <summary>Field number for the "AcceptInterruptedTransfer" field.</summary>
    public const int AcceptInterruptedTransferFieldNumber = 1;
    /// <summary>
    /// A bool defaults to false, so a response that never set it reads back the same as one that
    /// sent false.
    /// </summary>
    private bool acceptInterruptedTransfer_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AcceptInterruptedTransfer {
      get { return acceptInterruptedTransfer_; }
      set {
        acceptInterruptedTransfer_ = value;
      }
    }

    /// <summary>Field number for the "DesktopUID" field.</summary>
    public const int DesktopUIDFieldNumber = 2;
    private string desktopUID_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DesktopUID {
      get { return desktopUID_; }
      set {
        desktopUID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "DesktopBundleId" field.</summary>
    public const int DesktopBundleIdFieldNumber = 3;
    private string desktopBundleId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DesktopBundleId {
      get { return desktopBundleId_; }
      set {
        desktopBundleId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ConnectionId" field.</summary>
    public const int ConnectionIdFieldNumber = 4;
    private string connectionId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ConnectionId {
      get { return connectionId_; }
      set {
        connectionId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ConnectionResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ConnectionResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The flag and the three strings are compared in field order, stopping at the first
      // difference, then the unknown fields.
      if (AcceptInterruptedTransfer != other.AcceptInterruptedTransfer) return false;
      if (DesktopUID != other.DesktopUID) return false;
      if (DesktopBundleId != other.DesktopBundleId) return false;
      if (ConnectionId != other.ConnectionId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // != false is only a non-default test: true adds its hash and false adds nothing.
      if (AcceptInterruptedTransfer != false) hash ^= AcceptInterruptedTransfer.GetHashCode();
      if (DesktopUID.Length != 0) hash ^= DesktopUID.GetHashCode();
      if (DesktopBundleId.Length != 0) hash ^= DesktopBundleId.GetHashCode();
      if (ConnectionId.Length != 0) hash ^= ConnectionId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (AcceptInterruptedTransfer != false) {
        // Tag 8 is field 1 as a varint, and a bool is written as the single byte 1.
        output.WriteRawTag(8);
        output.WriteBool(AcceptInterruptedTransfer);
      }
      if (DesktopUID.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(DesktopUID);
      }
      if (DesktopBundleId.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(DesktopBundleId);
      }
      // Tag 34 is (4 << 3) | 2; each string goes out only when non-empty, so a response carrying
      // just a true flag is two bytes.
      if (ConnectionId.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ConnectionId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (AcceptInterruptedTransfer != false) {
        // A true bool is always one tag byte and one value byte, so no size call is needed.
        size += 1 + 1;
      }
      if (DesktopUID.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DesktopUID);
      }
      if (DesktopBundleId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DesktopBundleId);
      }
      // Example: a true flag and a DesktopUID of 36 characters, with the other strings empty, give
      // 2 + 38 = 40 bytes.
      if (ConnectionId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ConnectionId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ConnectionResponse other) {
      if (other == null) {
        return;
      }
      // A false flag in other never overwrites true here, so a merge cannot turn the flag back to
      // false.
      if (other.AcceptInterruptedTransfer != false) {
        AcceptInterruptedTransfer = other.AcceptInterruptedTransfer;
      }
      if (other.DesktopUID.Length != 0) {
        DesktopUID = other.DesktopUID;
      }
      if (other.DesktopBundleId.Length != 0) {
        DesktopBundleId = other.DesktopBundleId;
      }
      if (other.ConnectionId.Length != 0) {
        ConnectionId = other.ConnectionId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // ReadBool treats any non-zero varint as true.
            AcceptInterruptedTransfer = input.ReadBool();
            break;
          }
          case 18: {
            DesktopUID = input.ReadString();
            break;
          }
          case 26: {
            DesktopBundleId = input.ReadString();
            break;
          }
          case 34: {
            ConnectionId = input.ReadString();
            break;
          }
        }
      }
    }

}

/// <summary>
/// Two bool fields, PauseMirror (1) and ShareMirror (2); with both false the message encodes to
/// zero bytes.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class MirrorResponse : pb::IMessage<MirrorResponse>
      , pb::IBufferMessage
{
    private static readonly pb::MessageParser<MirrorResponse> _parser = new pb::MessageParser<MirrorResponse>(() => new MirrorResponse());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MirrorResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Sydalin.Share.Networking.Model.ProtocolReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MirrorResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MirrorResponse(MirrorResponse other) : this() {
      pauseMirror_ = other.pauseMirror_;
      shareMirror_ = other.shareMirror_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MirrorResponse Clone() {
      return new MirrorResponse(this);
    }

    /// <summary>Field number for the "PauseMirror" field.</summary>
    public const int PauseMirrorFieldNumber = 1;
    /// <summary>
    /// The two flags are independent and both default to false; nothing here stops both being true.
    /// </summary>
    private bool pauseMirror_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool PauseMirror {
      get { return pauseMirror_; }
      set {
        pauseMirror_ = value;
      }
    }

    /// <summary>Field number for the "ShareMirror" field.</summary>
    public const int ShareMirrorFieldNumber = 2;
    private bool shareMirror_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ShareMirror {
      get { return shareMirror_; }
      set {
        shareMirror_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as MirrorResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MirrorResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PauseMirror != other.PauseMirror) return false;
      if (ShareMirror != other.ShareMirror) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // true.GetHashCode() is 1, so PauseMirror alone gives 1 ^ 1 = 0, and both flags true give 1
      // again, the same hash as both false; Equals still tells them apart.
      if (PauseMirror != false) hash ^= PauseMirror.GetHashCode();
      if (ShareMirror != false) hash ^= ShareMirror.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (PauseMirror != false) {
        // Tags 8 and 16 are fields 1 and 2 as varints, and each true flag is written as two bytes.
        output.WriteRawTag(8);
        output.WriteBool(PauseMirror);
      }
      if (ShareMirror != false) {
        output.WriteRawTag(16);
        output.WriteBool(ShareMirror);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (PauseMirror != false) {
        // Example: PauseMirror true and ShareMirror false give 2 bytes; both true give 4, the most
        // this message takes before unknown fields.
        size += 1 + 1;
      }
      if (ShareMirror != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MirrorResponse other) {
      if (other == null) {
        return;
      }
      // Only true values carry over, so merging cannot clear a flag already set here.
      if (other.PauseMirror != false) {
        PauseMirror = other.PauseMirror;
      }
      if (other.ShareMirror != false) {
        ShareMirror = other.ShareMirror;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            PauseMirror = input.ReadBool();
            break;
          }
          case 16: {
            // While parsing, a later field overwrites an earlier one, so a false read after a true
            // leaves false; MergeFrom(MirrorResponse) above would keep the true.
            ShareMirror = input.ReadBool();
            break;
          }
        }
      }
    }

}

#endregion

}

#endregion Designer generated code
