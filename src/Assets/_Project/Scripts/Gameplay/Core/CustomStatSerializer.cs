/*
 * FishNet writer and reader extensions for CharacterStat: five floats sent as fixed-point Int32
 * values scaled by 1000, then the calculating type as one byte, read back in the same order.
 */
using FishNet.Serializing;
namespace QuavoVan.CoreGameplay {
	public static class CustomStatSerializer {
		public static void WriteArenaUnitStat(this Writer writer, CharacterStat value) {
			// Three decimals survive, with truncation toward zero: 1.2345 is written as 1234 and
			// read back as 1.234.
			writer.WriteInt32((int)(value.BaseValue * 1000));
			writer.WriteInt32((int)(value.FlatBonus * 1000));
			writer.WriteInt32((int)(value.PercentBonus * 1000));
			writer.WriteInt32((int)(value.Minimum * 1000));
			writer.WriteInt32((int)(value.Maximum * 1000));
			writer.WriteByte((byte)value.CalculatingType);
		}

		public static CharacterStat ReadArenaUnitStat(this Reader reader) {
			CharacterStat stat = new CharacterStat();
			// Each field is read only while bytes remain; a field past the end keeps the value
			// from new CharacterStat().
			if (reader.Position < reader.Length) {
				stat.BaseValue = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				stat.FlatBonus = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				stat.PercentBonus = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				stat.Minimum = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				stat.Maximum = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				stat.CalculatingType = (StatCalculatingType)reader.ReadByte();
			}
			return stat;
		}
	}
}
