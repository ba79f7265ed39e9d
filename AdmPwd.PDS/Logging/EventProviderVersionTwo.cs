/*
 * Packs typed event values into native ETW event-data descriptors and writes them through the base
 * EventProvider, with one method per event template. Each template method first calls IsEnabled
 * with the descriptor's level and keywords. When no session listens, it returns true at once and
 * never reads its arguments. Otherwise it stack-allocates one 16-byte EventData slot per field and
 * points number slots straight at stack values. It then pins the strings with fixed and calls
 * WriteEvent inside that pinned scope, so every address stays valid during the native call; the
 * bool from WriteEvent is returned unchanged.
 */
namespace AdmPwd.PDS.Logging {
    
    
    /// <summary>
    /// The class uses an unsafe mode to call native ETW logging libraries.
    /// </summary>
    internal class EventProviderVersionTwo
        : System.Diagnostics.Eventing.EventProvider {
        
        /// <summary>
        /// Constructor.
        /// </summary>
        internal EventProviderVersionTwo(System.Guid id) : 
                base(id) {
        }
        
        /// <summary>
        /// Mirrors the native 16-byte event data descriptor: an 8-byte address, a 4-byte byte count
        /// and 4 reserved bytes. The explicit offsets and the ulong address keep the layout the
        /// same in 32-bit and 64-bit processes, because no field depends on pointer size. A
        /// contiguous array of these is what the pointer overload of WriteEvent receives, and the
        /// native side walks it by index, one entry per template field.
        /// </summary>
        [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Explicit, Size=16)]
        private struct EventData {
            
            /// <summary>
            /// Address of the field's bytes, widened to ulong. For strings it is the pinned first
            /// char; for numbers it is the address of a by-value parameter or local on the stack.
            /// </summary>
            [System.Runtime.InteropServices.FieldOffsetAttribute(0)]
            internal ulong DataPointer;
            
            /// <summary>
            /// Byte count native code reads from DataPointer. For strings it includes the
            /// terminating null char, so it is never less than 2.
            /// </summary>
            [System.Runtime.InteropServices.FieldOffsetAttribute(8)]
            internal uint Size;
            
            /// <summary>
            /// No method here writes this field. It fills the last four bytes so the struct stays
            /// 16 bytes and the descriptors sit back to back.
            /// </summary>
            [System.Runtime.InteropServices.FieldOffsetAttribute(12)]
            internal int Reserved;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ClientActivity(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Computer, 
                    string IPAddress, 
                    string Operation, 
                    uint StatusCode) {
            // Four payload fields in template order: three strings, then a 32-bit status code. The
            // count sizes the stack buffer and is also the data count passed to WriteEvent, so the
            // two cannot drift apart.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            // All marshalling is skipped when no session has enabled this level and keyword mask.
            // The method then returns true even though nothing was written, so a true result does
            // not prove the event was recorded.
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                // 16 bytes per field, 4 * 16 = 64 bytes here. The buffer lives until the method
                // returns, so it outlives the WriteEvent call that reads it.
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                // String sizes count UTF-16 bytes plus the terminating null. A Computer value of 4
                // chars gives (4 + 1) * 2 = 10 bytes. A null string throws NullReferenceException
                // here, before any event is written.
                userData->Size = ((uint)(((Computer.Length + 1) * 2)));
                userData[1].Size = ((uint)(((IPAddress.Length + 1) * 2)));
                userData[2].Size = ((uint)(((Operation.Length + 1) * 2)));
                // StatusCode is a by-value parameter held on the stack, so its address needs no
                // pinning and stays valid for the rest of the call. Size 4 is sizeof(uint).
                userData[3].DataPointer = ((ulong)(&StatusCode));
                userData[3].Size = 4;
                // Pinning stops the garbage collector from moving the three strings while native
                // code reads them. The string addresses are stored only inside this block because
                // they mean nothing once it ends.
                fixed (char* Computer_ptr = Computer) fixed (char* IPAddress_ptr = IPAddress) fixed (char* Operation_ptr = Operation) {
                    userData->DataPointer = ((ulong)(Computer_ptr));
                    userData[1].DataPointer = ((ulong)(IPAddress_ptr));
                    userData[2].DataPointer = ((ulong)(Operation_ptr));
                    // WriteEvent has to run inside the fixed block. Called after the closing
                    // brace, it would hand native code addresses of strings that may already have
                    // moved.
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            // True when the event is disabled or the write succeeded; a false result can only come
            // from WriteEvent.
            return templateWriteResult;
        }
        
        /// <summary>
        /// Writes an event that carries no payload: a data count of 0 and a zero data pointer, so
        /// nothing is allocated or pinned. Like every template method here, it returns true without
        /// writing when the level and keywords are not enabled, and otherwise returns WriteEvent's
        /// result.
        /// </summary>
        internal bool TemplateEventDescriptor(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor) {
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                return this.WriteEvent(ref eventDescriptor, 0, System.IntPtr.Zero);
            }
            return true;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_SRV_RECORD(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Record, 
                    string Error) {
            // Two string fields, Record in slot 0 and Error in slot 1. Native consumers map slots
            // to template fields by position, so swapping the slots would swap the logged values.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                // A 10-char Record takes (10 + 1) * 2 = 22 bytes. An empty Error still takes 2
                // bytes for its terminator.
                userData->Size = ((uint)(((Record.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                // Nested fixed statements keep both strings pinned at the same time, so both
                // addresses are valid together when WriteEvent reads them.
                fixed (char* Record_ptr = Record) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Record_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Six fields: two strings, then three 16-bit values and a 32-bit Ttl. Each slot's Size is
        /// set to that parameter's exact width.
        /// </summary>
        internal unsafe bool TemplateTemplate_SRV_RECORD_DETAILS(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Domain, 
                    string Host, 
                    ushort Port, 
                    ushort Priority, 
                    ushort Weight, 
                    uint Ttl) {
            // Six slots, so the stack buffer is 6 * 16 = 96 bytes.
            const int argumentCount = 6;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Domain.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Host.Length + 1) * 2)));
                // The size must equal the parameter's width: 2 for each ushort, 4 for the uint
                // Ttl. A larger count would copy neighbouring stack bytes into the event.
                userData[2].DataPointer = ((ulong)(&Port));
                userData[2].Size = 2;
                userData[3].DataPointer = ((ulong)(&Priority));
                userData[3].Size = 2;
                userData[4].DataPointer = ((ulong)(&Weight));
                userData[4].Size = 2;
                userData[5].DataPointer = ((ulong)(&Ttl));
                userData[5].Size = 4;
                // Only Domain and Host need pinning. Slots 2 to 5 already hold stack addresses set
                // above, and those stay valid until return.
                fixed (char* Domain_ptr = Domain) fixed (char* Host_ptr = Host) {
                    userData->DataPointer = ((ulong)(Domain_ptr));
                    userData[1].DataPointer = ((ulong)(Host_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_POSS_PERM_MISCONFIG(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Object, 
                    string User) {
            // Three string fields in slot order: Forest, Object, User. The buffer is 3 * 16 = 48
            // bytes.
            const int argumentCount = 3;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                // Sizes are filled before pinning because they depend only on Length. Only the
                // addresses have to wait for the fixed block.
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Object.Length + 1) * 2)));
                userData[2].Size = ((uint)(((User.Length + 1) * 2)));
                fixed (char* Forest_ptr = Forest) fixed (char* Object_ptr = Object) fixed (char* User_ptr = User) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Object_ptr));
                    userData[2].DataPointer = ((ulong)(User_ptr));
                    // WriteEvent reads all three descriptors and the pinned strings they point to
                    // during this call; none of it is used afterwards.
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Key Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_Key(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    uint KeyId) {
            // One 32-bit field and no strings, so no fixed block is needed. The only slot points
            // straight at the KeyId parameter.
            const int argumentCount = 1;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->DataPointer = ((ulong)(&KeyId));
                userData->Size = 4;
                // Called outside any fixed scope, since the only address in the buffer belongs to
                // a stack parameter.
                templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_Forest(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Error) {
            // Two string fields, Forest then Error, laid out like the other two-string templates:
            // 32 bytes of descriptors.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                // The buffer is not read after this block, so the string addresses left in it
                // after unpinning are never used.
                fixed (char* Forest_ptr = Forest) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_OPEN_SERVICE_LISTENER(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Service, 
                    string Error) {
            // Two strings, Service in slot 0 and Error in slot 1.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                // A 7-char Service name gives (7 + 1) * 2 = 16 bytes. An empty Error gives 2.
                userData->Size = ((uint)(((Service.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                fixed (char* Service_ptr = Service) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Service_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    // Whatever WriteEvent reports, success or failure, becomes the method's return
                    // value.
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_Keygen(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string User, 
                    uint KeyId) {
            // Mixes one string and one number: slot 0 is User and slot 1 is the 4-byte KeyId.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((User.Length + 1) * 2)));
                // KeyId's slot is complete before the fixed block; only User's address has to wait
                // for pinning.
                userData[1].DataPointer = ((ulong)(&KeyId));
                userData[1].Size = 4;
                // One fixed statement is enough because User is the only reference-type field.
                fixed (char* User_ptr = User) {
                    userData->DataPointer = ((ulong)(User_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_Keygen(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string User, 
                    string Error) {
            // Two strings, User then Error, both pinned for the write.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                // A null User or Error throws at its Length read, so no partial event is written.
                userData->Size = ((uint)(((User.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                fixed (char* User_ptr = User) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(User_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_GET_PWD(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Computer, 
                    bool IsDeleted, 
                    string User) {
            // Four fields in template order: Forest, Computer, the IsDeleted flag and User. The
            // flag sits between strings, so slot 3's size is set after slot 2.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Computer.Length + 1) * 2)));
                // The bool is widened to a 4-byte int, 1 for true and 0 for false, because the
                // slot size is 4 and sizeof(bool) is 1. Pointing at the bool parameter with Size 4
                // would pull three extra stack bytes into the event.
                int IsDeleted_data;
                IsDeleted_data = ((IsDeleted) ? 1 : 0);
                // The local lives on the stack until the method returns, so its address is still
                // valid when WriteEvent runs.
                userData[2].DataPointer = ((ulong)(&IsDeleted_data));
                userData[2].Size = 4;
                userData[3].Size = ((uint)(((User.Length + 1) * 2)));
                // Three strings are pinned; slot 2 already points at IsDeleted_data and is left
                // untouched.
                fixed (char* Forest_ptr = Forest) fixed (char* Computer_ptr = Computer) fixed (char* User_ptr = User) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Computer_ptr));
                    userData[3].DataPointer = ((ulong)(User_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_GET_PWD_ERR(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Computer, 
                    bool IsDeleted, 
                    string User, 
                    string Error) {
            // Five fields: the four of the password-read template plus Error in slot 4, giving 5 *
            // 16 = 80 bytes of descriptors.
            const int argumentCount = 5;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Computer.Length + 1) * 2)));
                // The flag is widened the same way, so IsDeleted true is sent as the 4-byte value
                // 1.
                int IsDeleted_data;
                IsDeleted_data = ((IsDeleted) ? 1 : 0);
                userData[2].DataPointer = ((ulong)(&IsDeleted_data));
                userData[2].Size = 4;
                userData[3].Size = ((uint)(((User.Length + 1) * 2)));
                userData[4].Size = ((uint)(((Error.Length + 1) * 2)));
                // Four nested fixed statements pin Forest, Computer, User and Error together. Any
                // null among them has already thrown at its Length read above.
                fixed (char* Forest_ptr = Forest) fixed (char* Computer_ptr = Computer) fixed (char* User_ptr = User) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Computer_ptr));
                    userData[3].DataPointer = ((ulong)(User_ptr));
                    userData[4].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_RESET_PWD(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Computer, 
                    string User, 
                    System.DateTime Expiration) {
            // Three strings plus an expiration timestamp sent as an 8-byte FILETIME in slot 3.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Computer.Length + 1) * 2)));
                userData[2].Size = ((uint)(((User.Length + 1) * 2)));
                // ToFileTime converts the DateTime to UTC and counts 100-nanosecond intervals from
                // the FILETIME epoch. A value that falls before that epoch makes it throw
                // ArgumentOutOfRangeException, so DateTime.MinValue cannot be logged here.
                long Expiration_fileTime;
                Expiration_fileTime = Expiration.ToFileTime();
                // The long is a stack local, so its address is used without pinning. Size 8
                // matches sizeof(long).
                userData[3].DataPointer = ((ulong)(&Expiration_fileTime));
                userData[3].Size = 8;
                fixed (char* Forest_ptr = Forest) fixed (char* Computer_ptr = Computer) fixed (char* User_ptr = User) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Computer_ptr));
                    userData[2].DataPointer = ((ulong)(User_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_RESET_COMP_PWD(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Computer, 
                    string User, 
                    string Error) {
            // Four strings in order Forest, Computer, User, Error, with no numeric slots.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                // An 11-char Forest yields (11 + 1) * 2 = 24 bytes, and a 4-char Computer yields
                // 10.
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Computer.Length + 1) * 2)));
                userData[2].Size = ((uint)(((User.Length + 1) * 2)));
                userData[3].Size = ((uint)(((Error.Length + 1) * 2)));
                fixed (char* Forest_ptr = Forest) fixed (char* Computer_ptr = Computer) fixed (char* User_ptr = User) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Computer_ptr));
                    userData[2].DataPointer = ((ulong)(User_ptr));
                    userData[3].DataPointer = ((ulong)(Error_ptr));
                    // All four pinned addresses are live at this point, which is the only moment
                    // the buffer is complete.
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_GET_MANAGED_ACCT_PWD(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Account, 
                    string User) {
            // Three strings in slot order: Forest, Account, User.
            const int argumentCount = 3;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Account.Length + 1) * 2)));
                userData[2].Size = ((uint)(((User.Length + 1) * 2)));
                // All three are pinned together; each address is stored only after its string is
                // fixed.
                fixed (char* Forest_ptr = Forest) fixed (char* Account_ptr = Account) fixed (char* User_ptr = User) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Account_ptr));
                    userData[2].DataPointer = ((ulong)(User_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_GET_MANAGED_ACCT_PWD_ERR(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Account, 
                    string User, 
                    string Error) {
            // The same three strings as the managed-account read template, with Error added as
            // slot 3.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Account.Length + 1) * 2)));
                userData[2].Size = ((uint)(((User.Length + 1) * 2)));
                userData[3].Size = ((uint)(((Error.Length + 1) * 2)));
                // Four pinned strings; the write must stay inside this block for the addresses to
                // hold.
                fixed (char* Forest_ptr = Forest) fixed (char* Account_ptr = Account) fixed (char* User_ptr = User) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Account_ptr));
                    userData[2].DataPointer = ((ulong)(User_ptr));
                    userData[3].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_RESET_MANAGED_ACCT_PWD(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Account, 
                    string User, 
                    System.DateTime Expiration) {
            // Follows the computer reset template with Account in slot 1: three strings, then the
            // FILETIME expiration in slot 3.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Account.Length + 1) * 2)));
                userData[2].Size = ((uint)(((User.Length + 1) * 2)));
                // The conversion sits inside the enabled check, so an out-of-range Expiration only
                // throws when a session is listening.
                long Expiration_fileTime;
                Expiration_fileTime = Expiration.ToFileTime();
                userData[3].DataPointer = ((ulong)(&Expiration_fileTime));
                userData[3].Size = 8;
                fixed (char* Forest_ptr = Forest) fixed (char* Account_ptr = Account) fixed (char* User_ptr = User) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Account_ptr));
                    userData[2].DataPointer = ((ulong)(User_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_RESET_MANAGED_ACCT_PWD(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Account, 
                    string User, 
                    string Error) {
            // Four strings: Forest, Account, User and Error, in that slot order.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Account.Length + 1) * 2)));
                userData[2].Size = ((uint)(((User.Length + 1) * 2)));
                userData[3].Size = ((uint)(((Error.Length + 1) * 2)));
                // Strings are pinned only for the duration of the write.
                fixed (char* Forest_ptr = Forest) fixed (char* Account_ptr = Account) fixed (char* User_ptr = User) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Account_ptr));
                    userData[2].DataPointer = ((ulong)(User_ptr));
                    userData[3].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// SID Mapped
        /// </summary>
        internal unsafe bool TemplateTemplate_SID_MAPPED(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string User, 
                    string PrimarySid, 
                    string MappedSid, 
                    string Description) {
            // Four strings: User, PrimarySid, MappedSid and Description. The SIDs are passed as
            // text here, so their sizes come from Length like any other string field.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((User.Length + 1) * 2)));
                userData[1].Size = ((uint)(((PrimarySid.Length + 1) * 2)));
                userData[2].Size = ((uint)(((MappedSid.Length + 1) * 2)));
                userData[3].Size = ((uint)(((Description.Length + 1) * 2)));
                // Four nested pins keep all the text in place while native code copies it.
                fixed (char* User_ptr = User) fixed (char* PrimarySid_ptr = PrimarySid) fixed (char* MappedSid_ptr = MappedSid) fixed (char* Description_ptr = Description) {
                    userData->DataPointer = ((ulong)(User_ptr));
                    userData[1].DataPointer = ((ulong)(PrimarySid_ptr));
                    userData[2].DataPointer = ((ulong)(MappedSid_ptr));
                    userData[3].DataPointer = ((ulong)(Description_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_SupportedForest(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string User) {
            // Two strings, Forest in slot 0 and User in slot 1.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((User.Length + 1) * 2)));
                // Both strings stay pinned for the WriteEvent call.
                fixed (char* Forest_ptr = Forest) fixed (char* User_ptr = User) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(User_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_SupportedForest(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    string Error) {
            // Two strings, Forest then Error, sized as (Length + 1) * 2 bytes each.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                // The addresses are stored inside the pinned scope, just before the write.
                fixed (char* Forest_ptr = Forest) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// FILETIME format
        /// </summary>
        internal unsafe bool TemplateTemplate_FILETIME(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    System.DateTime Time) {
            // One 8-byte field and no strings, so there is no fixed block. The slot points at a
            // stack local holding the converted time.
            const int argumentCount = 1;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                long Time_fileTime;
                // A UTC DateTime exactly one day after the FILETIME epoch yields 24 * 60 * 60 *
                // 10,000,000 = 864,000,000,000. A Local value is shifted to UTC first, so the
                // stored number depends on the machine's time zone rules.
                Time_fileTime = Time.ToFileTime();
                userData->DataPointer = ((ulong)(&Time_fileTime));
                userData->Size = 8;
                templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// License Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_LIC_ADDON(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string AddOn, 
                    string Type) {
            // Two strings, AddOn then Type.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((AddOn.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Type.Length + 1) * 2)));
                // Both are pinned for the write; a null in either has already thrown at its Length
                // read.
                fixed (char* AddOn_ptr = AddOn) fixed (char* Type_ptr = Type) {
                    userData->DataPointer = ((ulong)(AddOn_ptr));
                    userData[1].DataPointer = ((ulong)(Type_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// License Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_LICENSE_DETAILS(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Forest, 
                    uint Seats, 
                    uint SeatsReal, 
                    uint SeatsLicenseUsage, 
                    uint ManagedAccounts, 
                    uint ManagedAccountsReal, 
                    uint ManagedAccountsLicenseUsage, 
                    System.DateTime Expiration) {
            // Eight fields: Forest, six 32-bit counters, then the FILETIME expiration, giving 8 *
            // 16 = 128 bytes of descriptors.
            const int argumentCount = 8;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Forest.Length + 1) * 2)));
                // Each counter slot points at its own by-value parameter with size 4. Slots 1 to 6
                // must keep the parameter order, since swapping two addresses would swap the
                // logged values without any error.
                userData[1].DataPointer = ((ulong)(&Seats));
                userData[1].Size = 4;
                userData[2].DataPointer = ((ulong)(&SeatsReal));
                userData[2].Size = 4;
                userData[3].DataPointer = ((ulong)(&SeatsLicenseUsage));
                userData[3].Size = 4;
                userData[4].DataPointer = ((ulong)(&ManagedAccounts));
                userData[4].Size = 4;
                userData[5].DataPointer = ((ulong)(&ManagedAccountsReal));
                userData[5].Size = 4;
                userData[6].DataPointer = ((ulong)(&ManagedAccountsLicenseUsage));
                userData[6].Size = 4;
                // Converted only inside the enabled check; an Expiration before the FILETIME epoch
                // throws here.
                long Expiration_fileTime;
                Expiration_fileTime = Expiration.ToFileTime();
                userData[7].DataPointer = ((ulong)(&Expiration_fileTime));
                userData[7].Size = 8;
                // Forest is the only string, so one fixed statement pins it, and the write happens
                // inside it.
                fixed (char* Forest_ptr = Forest) {
                    userData->DataPointer = ((ulong)(Forest_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// License Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_LICENSE_FREE_DETAILS(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    uint Seats, 
                    uint SeatsReal, 
                    uint LicenseUsage) {
            // Three 32-bit counters and no strings. Every slot points at a stack parameter, so the
            // write needs no pinning.
            const int argumentCount = 3;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->DataPointer = ((ulong)(&Seats));
                userData->Size = 4;
                userData[1].DataPointer = ((ulong)(&SeatsReal));
                userData[1].Size = 4;
                userData[2].DataPointer = ((ulong)(&LicenseUsage));
                userData[2].Size = 4;
                // 3 * 16 = 48 bytes of descriptors and 12 bytes of payload reach the native call.
                templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// License Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_LICENSE_DOMAIN_DETAILS(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Domain, 
                    uint Seats, 
                    uint Users) {
            // The Domain string fills slot 0, then two 32-bit counts fill slots 1 and 2.
            const int argumentCount = 3;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Domain.Length + 1) * 2)));
                userData[1].DataPointer = ((ulong)(&Seats));
                userData[1].Size = 4;
                userData[2].DataPointer = ((ulong)(&Users));
                userData[2].Size = 4;
                // Only Domain is pinned; the count slots were completed above.
                fixed (char* Domain_ptr = Domain) {
                    userData->DataPointer = ((ulong)(Domain_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// License Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_LIC_TOO_SMALL(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    uint Licenses, 
                    uint LicensesNeeded) {
            // Two counts, Licenses then LicensesNeeded, each 4 bytes; there are no strings.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->DataPointer = ((ulong)(&Licenses));
                userData->Size = 4;
                userData[1].DataPointer = ((ulong)(&LicensesNeeded));
                userData[1].Size = 4;
                // The write is called directly, since both addresses belong to stack parameters.
                templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// License Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_LIC_WRONG_FOREST(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string LicensedForest, 
                    string CurrentForest) {
            // Two strings, LicensedForest then CurrentForest, kept in that slot order.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((LicensedForest.Length + 1) * 2)));
                userData[1].Size = ((uint)(((CurrentForest.Length + 1) * 2)));
                // Both forest names are pinned while native code reads them.
                fixed (char* LicensedForest_ptr = LicensedForest) fixed (char* CurrentForest_ptr = CurrentForest) {
                    userData->DataPointer = ((ulong)(LicensedForest_ptr));
                    userData[1].DataPointer = ((ulong)(CurrentForest_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Invalid Path
        /// </summary>
        internal unsafe bool TemplateTemplate_PathError(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Path, 
                    string Error) {
            // Two strings, Path then Error.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                // A 3-char Path gives (3 + 1) * 2 = 8 bytes.
                userData->Size = ((uint)(((Path.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                fixed (char* Path_ptr = Path) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Path_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Domain Error templates
        /// </summary>
        internal unsafe bool TemplateTemplate_DomainError(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Domain, 
                    string Error) {
            // Two strings, Domain then Error.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Domain.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                // Pinned together so both addresses hold during the write.
                fixed (char* Domain_ptr = Domain) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Domain_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_MA_PWD_HISTORY(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Account, 
                    uint PasswordsKept) {
            // The Account string fills slot 0, then a 4-byte count fills slot 1.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Account.Length + 1) * 2)));
                // PasswordsKept is a stack parameter, so its slot is filled before pinning.
                userData[1].DataPointer = ((ulong)(&PasswordsKept));
                userData[1].Size = 4;
                fixed (char* Account_ptr = Account) {
                    userData->DataPointer = ((ulong)(Account_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// Client Activity
        /// </summary>
        internal unsafe bool TemplateTemplate_ERR_Object(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string Object, 
                    string Error) {
            // Two strings, Object then Error.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((Object.Length + 1) * 2)));
                userData[1].Size = ((uint)(((Error.Length + 1) * 2)));
                // Object and Error are both pinned for the write.
                fixed (char* Object_ptr = Object) fixed (char* Error_ptr = Error) {
                    userData->DataPointer = ((ulong)(Object_ptr));
                    userData[1].DataPointer = ((ulong)(Error_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// 2 strings, in the order the publisher passes them
        /// </summary>
        internal unsafe bool TemplateTemplate_STRING_2(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string String1, 
                    string String2) {
            // Generic two-string layout: whichever event uses it gets String1 in slot 0 and
            // String2 in slot 1, so the caller's argument order decides the field mapping.
            const int argumentCount = 2;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((String1.Length + 1) * 2)));
                userData[1].Size = ((uint)(((String2.Length + 1) * 2)));
                // Both strings are pinned for the duration of the native write.
                fixed (char* String1_ptr = String1) fixed (char* String2_ptr = String2) {
                    userData->DataPointer = ((ulong)(String1_ptr));
                    userData[1].DataPointer = ((ulong)(String2_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// 3 strings, in the order the publisher passes them
        /// </summary>
        internal unsafe bool TemplateTemplate_STRING_3(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string String1, 
                    string String2, 
                    string String3) {
            // Generic three-string layout, 48 bytes of descriptors, with arguments mapped to slots
            // 0 to 2 in order.
            const int argumentCount = 3;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((String1.Length + 1) * 2)));
                userData[1].Size = ((uint)(((String2.Length + 1) * 2)));
                userData[2].Size = ((uint)(((String3.Length + 1) * 2)));
                // All three strings stay pinned until WriteEvent returns.
                fixed (char* String1_ptr = String1) fixed (char* String2_ptr = String2) fixed (char* String3_ptr = String3) {
                    userData->DataPointer = ((ulong)(String1_ptr));
                    userData[1].DataPointer = ((ulong)(String2_ptr));
                    userData[2].DataPointer = ((ulong)(String3_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
        
        /// <summary>
        /// 4 strings, in the order the publisher passes them
        /// </summary>
        internal unsafe bool TemplateTemplate_STRING_4(
                    ref System.Diagnostics.Eventing.EventDescriptor eventDescriptor, 
                    string String1, 
                    string String2, 
                    string String3, 
                    string String4) {
            // Generic four-string layout, 64 bytes of descriptors, with arguments mapped to slots
            // 0 to 3 in order.
            const int argumentCount = 4;
            bool templateWriteResult = true;
            if (this.IsEnabled(eventDescriptor.Level, eventDescriptor.Keywords)) {
                byte* pointer = stackalloc byte[(sizeof(EventData) * argumentCount)];
                EventData* userData = ((EventData*)(pointer));
                userData->Size = ((uint)(((String1.Length + 1) * 2)));
                userData[1].Size = ((uint)(((String2.Length + 1) * 2)));
                userData[2].Size = ((uint)(((String3.Length + 1) * 2)));
                userData[3].Size = ((uint)(((String4.Length + 1) * 2)));
                // Four nested pins hold every string in place for the write.
                fixed (char* String1_ptr = String1) fixed (char* String2_ptr = String2) fixed (char* String3_ptr = String3) fixed (char* String4_ptr = String4) {
                    userData->DataPointer = ((ulong)(String1_ptr));
                    userData[1].DataPointer = ((ulong)(String2_ptr));
                    userData[2].DataPointer = ((ulong)(String3_ptr));
                    userData[3].DataPointer = ((ulong)(String4_ptr));
                    templateWriteResult = this.WriteEvent(ref eventDescriptor, argumentCount, ((System.IntPtr)(pointer)));
                }
            }
            return templateWriteResult;
        }
    }
}
