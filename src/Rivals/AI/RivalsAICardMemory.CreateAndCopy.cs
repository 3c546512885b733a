using System;
using System.Collections.Generic;
namespace Rivals.AI {

    /// <summary>
    /// Object used for the purpose of saving the hidden cards known by an AI. It is incredible important that the player
    /// doesn't have any indication of this class being used.
    /// </summary>
    public partial class RivalsAICardMemory {

        /// <summary>
        /// Both collections start empty rather than null, so callers can add entries and stacks
        /// right away.
        /// </summary>
        public static RivalsAICardMemory CreateEmpty() {
            return new RivalsAICardMemory {
                CardMap = new List<RivalsAICardEntry>(),
                KnownStacks = new Dictionary<RivalsAICardLocation, bool>()        
            };
        }


        public RivalsAICardMemory Copy() {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// Same as Copy, but memoryConsumption is passed by reference to the serializer's Clone.
        /// </summary>
        public RivalsAICardMemory CopyMeasured(ref Int32 memoryConsumption) {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }
    } //End of class RivalsAICardMemory


}//End of namespace Rivals
