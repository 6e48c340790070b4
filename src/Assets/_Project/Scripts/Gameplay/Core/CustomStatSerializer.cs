using FishNet.Serializing;
namespace QuavoVan.CoreGameplay {
	public static class CustomStatSerializer {
		public static void WriteArenaUnitStat(this Writer writer, CharacterStat value) {
			writer.WriteInt32((int)(value.BaseValue * 1000));
			writer.WriteInt32((int)(value.FlatBonus * 1000));
			writer.WriteInt32((int)(value.PercentBonus * 1000));
			writer.WriteInt32((int)(value.Minimum * 1000));
			writer.WriteInt32((int)(value.Maximum * 1000));
			writer.WriteByte((byte)value.CalculatingType);
		}

		public static CharacterStat ReadArenaUnitStat(this Reader reader) {
			CharacterStat char_stat = new CharacterStat();
			if (reader.Position < reader.Length) {
				char_stat.BaseValue = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				char_stat.FlatBonus = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				char_stat.PercentBonus = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				char_stat.Minimum = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				char_stat.Maximum = reader.ReadInt32() / 1000f;
			}
			if (reader.Position < reader.Length) {
				char_stat.CalculatingType = (StatCalculatingType)reader.ReadByte();
			}
			return char_stat;
		}
	}
}
