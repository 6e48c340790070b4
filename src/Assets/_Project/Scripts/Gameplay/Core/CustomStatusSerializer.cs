/*
 * Writes CharacterStatus as its base boolean, a logic byte, an Int32 modifier count and then one
 * boolean per modifier, with a null modifier list written as count 0. Reading follows the same
 * order.
 */
using FishNet.Serializing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuavoVan.CoreGameplay {
	public static class CustomStatusSerializer {
		public static void WriteCharacterStatus(this Writer writer, CharacterStatus status) {
			writer.WriteBoolean(status.BaseValue);
			writer.WriteByte((byte)status.Logic);
			if (status.Modifiers is not null) {
				// Count() enumerates the modifiers once here and again in the loop, so both passes
				// must yield the same sequence.
				writer.WriteInt32(status.Modifiers.Count());
				foreach (var item in status.Modifiers) {
					writer.WriteBoolean(item);
				}
			} else {
				writer.WriteInt32(0);
			}
		}

		public static CharacterStatus ReadCharacterStatus(this Reader reader) {
			CharacterStatus status = new CharacterStatus();
			status.SetBaseValue(reader.ReadBoolean(), (CharacterStatusLogic)reader.ReadByte());
			var modCount = reader.ReadInt32();
			var mods = new List<bool>();
			// Reading stops adding modifiers once the reader runs out of bytes, so fewer than
			// modCount modifiers may be set.
			for (int i = 0; i < modCount; i++) {
				if (reader.Position < reader.Length) {
					mods.Add(reader.ReadBoolean());
				}
			}
			status.SetModifiers(mods);
			return status;
		}
	}
}
