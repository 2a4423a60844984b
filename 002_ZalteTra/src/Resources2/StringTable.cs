/*
 * Holds sixty strings packed back to back in one byte array. The static constructor restores the
 * whole array once by XOR-ing each byte with its index and 0xAA. After that, each LoadStringN
 * accessor hands out one string on demand: it checks its Cache slot first and, on a miss, calls
 * Decode with a fixed offset and byte length. Decode reads that slice as UTF-8 and stores the
 * result, so later calls skip decoding. The runtime runs the static constructor before the first
 * accessor call, so Decode never sees the array in its stored form.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources2
{
	/// <summary>
	/// The class has no instance fields, so the layout and character set settings have nothing of
	/// its own to arrange; all of its state is static.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Rewritten in place by the static constructor, so after type initialization it holds
		/// plain UTF-8 bytes; Decode only reads slices of it by offset and length and never writes
		/// to it.
		/// </summary>
		internal static byte[] EncodedBytes;

		/// <summary>
		/// One slot per accessor, indexed 0 to 59; a null slot means that string has not been
		/// decoded yet, and once a slot is filled the accessor returns it as is from then on.
		/// </summary>
		internal static string[] Cache;

		/// <summary>
		/// index picks the Cache slot to fill, while offset and length are byte positions in
		/// EncodedBytes, not character counts, so a slice holding multi-byte UTF-8 characters
		/// yields a string shorter than length; GetString throws ArgumentOutOfRangeException if
		/// offset plus length runs past the end of the array.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string text = Encoding.UTF8.GetString(EncodedBytes, offset, length);
			// Storing before returning is what lets the ?? check in each accessor hit on every
			// later call.
			Cache[index] = text;
			return text;
		}

		/// <summary>
		/// Each slice starts where the previous one ends, at the previous offset plus its length:
		/// string 0 covers bytes 0 to 89, string 1 starts at 90 and its 6 bytes end at 95, so
		/// string 2 starts at 96. Changing one length means shifting every later offset by the same
		/// amount.
		/// </summary>
		public static string LoadString0() { return Cache[0] ?? Decode(0, 0, 90); }
		public static string LoadString1() { return Cache[1] ?? Decode(1, 90, 6); }
		public static string LoadString2() { return Cache[2] ?? Decode(2, 96, 12); }
		public static string LoadString3() { return Cache[3] ?? Decode(3, 108, 4); }
		public static string LoadString4() { return Cache[4] ?? Decode(4, 112, 6); }
		public static string LoadString5() { return Cache[5] ?? Decode(5, 118, 9); }
		public static string LoadString6() { return Cache[6] ?? Decode(6, 127, 15); }
		public static string LoadString7() { return Cache[7] ?? Decode(7, 142, 7); }
		public static string LoadString8() { return Cache[8] ?? Decode(8, 149, 18); }
		public static string LoadString9() { return Cache[9] ?? Decode(9, 167, 7); }
		public static string LoadString10() { return Cache[10] ?? Decode(10, 174, 33); }
		public static string LoadString11() { return Cache[11] ?? Decode(11, 207, 9); }
		public static string LoadString12() { return Cache[12] ?? Decode(12, 216, 9); }
		public static string LoadString13() { return Cache[13] ?? Decode(13, 225, 15); }
		public static string LoadString14() { return Cache[14] ?? Decode(14, 240, 10); }
		public static string LoadString15() { return Cache[15] ?? Decode(15, 250, 7); }
		public static string LoadString16() { return Cache[16] ?? Decode(16, 257, 23); }
		public static string LoadString17() { return Cache[17] ?? Decode(17, 280, 5); }
		public static string LoadString18() { return Cache[18] ?? Decode(18, 285, 9); }
		public static string LoadString19() { return Cache[19] ?? Decode(19, 294, 11); }
		public static string LoadString20() { return Cache[20] ?? Decode(20, 305, 15); }
		public static string LoadString21() { return Cache[21] ?? Decode(21, 320, 13); }
		public static string LoadString22() { return Cache[22] ?? Decode(22, 333, 3); }
		public static string LoadString23() { return Cache[23] ?? Decode(23, 336, 3); }
		public static string LoadString24() { return Cache[24] ?? Decode(24, 339, 24); }
		public static string LoadString25() { return Cache[25] ?? Decode(25, 363, 42); }
		public static string LoadString26() { return Cache[26] ?? Decode(26, 405, 18); }
		public static string LoadString27() { return Cache[27] ?? Decode(27, 423, 3); }
		public static string LoadString28() { return Cache[28] ?? Decode(28, 426, 18); }
		public static string LoadString29() { return Cache[29] ?? Decode(29, 444, 21); }
		public static string LoadString30() { return Cache[30] ?? Decode(30, 465, 54); }
		public static string LoadString31() { return Cache[31] ?? Decode(31, 519, 21); }
		public static string LoadString32() { return Cache[32] ?? Decode(32, 540, 30); }
		public static string LoadString33() { return Cache[33] ?? Decode(33, 570, 6); }
		public static string LoadString34() { return Cache[34] ?? Decode(34, 576, 12); }
		public static string LoadString35() { return Cache[35] ?? Decode(35, 588, 69); }
		public static string LoadString36() { return Cache[36] ?? Decode(36, 657, 54); }
		public static string LoadString37() { return Cache[37] ?? Decode(37, 711, 21); }
		public static string LoadString38() { return Cache[38] ?? Decode(38, 732, 42); }
		/// <summary>
		/// Strings 39 and 40 are one-byte slices at 774 and 775; a single byte decodes to one
		/// character only if it is below 0x80, otherwise UTF-8 decoding gives the replacement
		/// character U+FFFD.
		/// </summary>
		public static string LoadString39() { return Cache[39] ?? Decode(39, 774, 1); }
		public static string LoadString40() { return Cache[40] ?? Decode(40, 775, 1); }
		public static string LoadString41() { return Cache[41] ?? Decode(41, 776, 39); }
		public static string LoadString42() { return Cache[42] ?? Decode(42, 815, 39); }
		public static string LoadString43() { return Cache[43] ?? Decode(43, 854, 42); }
		public static string LoadString44() { return Cache[44] ?? Decode(44, 896, 45); }
		public static string LoadString45() { return Cache[45] ?? Decode(45, 941, 39); }
		public static string LoadString46() { return Cache[46] ?? Decode(46, 980, 7); }
		/// <summary>
		/// A zero-length slice decodes to an empty string, which is not null, so it is cached and
		/// later calls return it without calling Decode again.
		/// </summary>
		public static string LoadString47() { return Cache[47] ?? Decode(47, 987, 0); }
		/// <summary>
		/// Starts at 987, the same offset as string 47, because string 47 takes no bytes.
		/// </summary>
		public static string LoadString48() { return Cache[48] ?? Decode(48, 987, 38); }
		public static string LoadString49() { return Cache[49] ?? Decode(49, 1025, 22); }
		public static string LoadString50() { return Cache[50] ?? Decode(50, 1047, 33); }
		public static string LoadString51() { return Cache[51] ?? Decode(51, 1080, 45); }
		public static string LoadString52() { return Cache[52] ?? Decode(52, 1125, 15); }
		public static string LoadString53() { return Cache[53] ?? Decode(53, 1140, 21); }
		public static string LoadString54() { return Cache[54] ?? Decode(54, 1161, 10); }
		public static string LoadString55() { return Cache[55] ?? Decode(55, 1171, 9); }
		public static string LoadString56() { return Cache[56] ?? Decode(56, 1180, 9); }
		public static string LoadString57() { return Cache[57] ?? Decode(57, 1189, 6); }
		public static string LoadString58() { return Cache[58] ?? Decode(58, 1195, 40); }
		/// <summary>
		/// The last slice runs 7 bytes from 1235 and ends at byte 1241, so the array must hold at
		/// least 1242 bytes for this call to succeed.
		/// </summary>
		public static string LoadString59() { return Cache[59] ?? Decode(59, 1235, 7); }

		static StringTable()
		{
			// Sized to 60 to match LoadString0 through LoadString59; a new accessor with index 60
			// or more needs a larger array, or its Cache lookup throws IndexOutOfRangeException.
			Cache = new string[60];
			// These values are in stored form and are not valid text until the loop below has
			// rewritten them.
			EncodedBytes = new byte[] { 79, 38, 27, 76, 30, 41, 73, 37, 2, 74, 57, 5, 64, 59, 14, 65, 7, 4, 95, 45, 22, 88, 38, 57, 84, 19, 7, 84, 10, 56, 91, 9, 6, 110, 52, 51, 105, 12, 4, 104, 57, 57, 104, 47, 40, 97, 11, 21, 127, 18, 21, 124, 58, 24, 120, 38, 47, 124, 44, 29, 112, 18, 26, 124, 109, 102, 14, 122, 99, 11, 81, 113, 13, 95, 108, 7, 126, 72, 1, 117, 92, 28, 67, 94, 25, 68, 81, 18, 78, 108, 22, 126, 102, 16, 80, 79, 44, 65, 93, 33, 111, 67, 41, 105, 101, 36, 89, 124, 178, 166, 166, 244, 60, 123, 111, 60, 98, 80, 171, 178, 160, 183, 163, 165, 175, 187, 177, 51, 138, 156, 205, 149, 161, 200, 130, 140, 197, 179, 166, 196, 191, 143, 70, 80, 78, 79, 87, 87, 15, 219, 132, 189, 219, 167, 158, 215, 142, 178, 211, 165, 140, 237, 168, 190, 235, 179, 131, 111, 119, 119, 116, 110, 104, 53, 226, 189, 159, 252, 136, 159, 248, 131, 182, 249, 175, 172, 247, 133, 190, 240, 142, 145, 130, 236, 194, 140, 192, 245, 136, 212, 235, 133, 192, 214, 131, 219, 235, 130, 229, 222, 144, 214, 248, 154, 198, 238, 25, 29, 31, 6, 26, 18, 16, 18, 47, 173, 194, 220, 166, 238, 192, 171, 241, 214, 168, 230, 194, 162, 254, 214, 56, 47, 54, 6, 55, 61, 48, 60, 37, 32, 2, 56, 52, 53, 59, 59, 155, 230, 193, 202, 220, 192, 223, 194, 196, 215, 142, 246, 201, 213, 192, 139, 254, 212, 219, 204, 211, 218, 210, 201, 243, 215, 212, 248, 216, 227, 220, 220, 249, 202, 236, 237, 199, 225, 205, 253, 242, 239, 233, 226, 231, 243, 237, 234, 244, 216, 237, 234, 234, 240, 241, 201, 243, 224, 251, 193, 247, 249, 241, 230, 188, 152, 156, 134, 189, 130, 141, 159, 150, 183, 129, 134, 149, 2, 116, 67, 28, 99, 87, 28, 110, 113, 25, 114, 66, 23, 75, 74, 19, 125, 85, 16, 125, 121, 47, 114, 70, 41, 97, 111, 33, 67, 66, 39, 90, 109, 32, 120, 101, 60, 76, 113, 56, 127, 107, 56, 110, 92, 53, 89, 118, 62, 77, 113, 207, 133, 164, 207, 166, 191, 195, 145, 174, 198, 168, 129, 207, 190, 128, 195, 178, 171, 221, 179, 161, 219, 132, 151, 221, 143, 188, 212, 190, 151, 221, 172, 174, 238, 172, 184, 230, 187, 169, 233, 186, 169, 230, 146, 139, 227, 185, 153, 242, 185, 179, 252, 145, 137, 250, 171, 154, 240, 144, 147, 240, 132, 153, 241, 215, 247, 141, 230, 255, 136, 248, 242, 139, 247, 249, 137, 201, 200, 139, 217, 224, 84, 49, 59, 42, 16, 19, 17, 1, 44, 39, 30, 4, 19, 79, 22, 37, 38, 56, 38, 32, 42, 34, 57, 109, 48, 52, 56, 42, 34, 41, 36, 52, 58, 63, 60, 44, 112, 51, 51, 55, 56, 53, 40, 50, 50, 56, 48, 222, 206, 134, 209, 207, 194, 192, 226, 204, 198, 235, 196, 223, 227, 193, 201, 223, 207, 221, 250, 209, 209, 200, 220, 219, 221, 213, 195, 82, 15, 52, 92, 30, 37, 109, 1, 46, 102, 21, 41, 100, 31, 42, 101, 59, 56, 99, 17, 50, 124, 2, 29, 120, 63, 43, 120, 46, 28, 195, 229, 239, 251, 241, 230, 15, 102, 91, 12, 94, 105, 9, 101, 66, 10, 121, 69, 2, 95, 78, 3, 90, 76, 29, 69, 113, 16, 64, 113, 23, 79, 74, 22, 117, 127, 17, 78, 112, 35, 102, 103, 40, 64, 92, 40, 75, 78, 37, 101, 65, 35, 127, 120, 53, 103, 84, 63, 91, 81, 53, 90, 95, 53, 67, 92, 50, 106, 72, 58, 150, 167, 206, 177, 129, 202, 188, 139, 197, 152, 135, 198, 157, 138, 203, 153, 165, 20, 113, 123, 106, 80, 83, 81, 65, 108, 103, 94, 68, 83, 15, 86, 101, 102, 120, 102, 96, 106, 98, 121, 45, 112, 116, 120, 106, 98, 105, 100, 116, 122, 127, 124, 108, 48, 111, 105, 107, 127, 117, 124, 119, 121, 117, 114, 15, 25, 70, 17, 15, 2, 0, 62, 22, 26, 12, 4, 43, 6, 10, 4, 29, 30, 10, 58, 17, 17, 8, 28, 27, 29, 21, 3, 144, 218, 215, 144, 214, 227, 173, 193, 200, 169, 210, 221, 164, 227, 247, 164, 250, 200, 160, 248, 229, 188, 204, 241, 184, 220, 217, 184, 212, 230, 125, 124, 176, 193, 211, 176, 7, 60, 71, 21, 52, 135, 131, 132, 68, 14, 3, 68, 58, 15, 65, 45, 60, 93, 38, 41, 88, 31, 11, 88, 14, 60, 84, 12, 9, 80, 32, 29, 108, 8, 13, 108, 8, 58, 161, 160, 106, 34, 40, 103, 38, 59, 172, 99, 55, 56, 125, 5, 54, 122, 20, 27, 116, 13, 0, 119, 54, 32, 113, 41, 101, 15, 85, 86, 9, 123, 68, 11, 97, 102, 5, 103, 83, 202, 201, 0, 97, 69, 31, 112, 121, 215, 26, 80, 81, 22, 108, 89, 19, 127, 114, 19, 84, 91, 46, 105, 121, 42, 112, 66, 38, 126, 127, 38, 82, 111, 34, 70, 95, 62, 94, 108, 243, 242, 58, 75, 85, 53, 76, 125, 48, 118, 82, 253, 204, 134, 139, 204, 178, 135, 201, 165, 164, 197, 190, 177, 192, 135, 147, 192, 134, 180, 220, 132, 129, 216, 168, 149, 212, 176, 181, 212, 176, 130, 25, 24, 227, 170, 189, 238, 146, 134, 229, 172, 183, 235, 132, 155, 46, 225, 169, 166, 255, 135, 176, 252, 150, 153, 250, 131, 130, 245, 176, 166, 243, 171, 155, 241, 215, 212, 143, 253, 198, 137, 239, 232, 135, 229, 213, 76, 75, 129, 215, 205, 147, 252, 242, 81, 94, 154, 209, 234, 149, 223, 214, 151, 219, 212, 145, 233, 226, 174, 192, 207, 168, 209, 220, 171, 226, 244, 165, 253, 201, 163, 249, 250, 189, 207, 240, 191, 221, 218, 185, 219, 231, 126, 125, 180, 248, 219, 178, 221, 58, 77, 5, 10, 75, 51, 4, 72, 42, 3, 73, 56, 2, 65, 4, 18, 95, 7, 55, 86, 2, 37, 148, 244, 240, 231, 223, 222, 218, 196, 235, 226, 229, 249, 236, 167, 222, 253, 227, 253, 231, 241, 244, 232, 227, 244, 170, 215, 255, 232, 247, 236, 236, 252, 249, 238, 189, 218, 210, 197, 249, 248, 248, 230, 181, 188, 135, 155, 138, 212, 143, 130, 143, 147, 143, 143, 131, 137, 144, 202, 145, 149, 151, 142, 146, 154, 152, 154, 151, 220, 153, 147, 154, 150, 131, 134, 228, 179, 169, 164, 162, 134, 142, 129, 163, 180, 179, 130, 169, 169, 176, 164, 179, 181, 189, 171, 56, 85, 73, 53, 115, 95, 52, 105, 76, 50, 94, 116, 204, 152, 189, 193, 137, 171, 201, 151, 177, 106, 83, 114, 67, 75, 65, 70, 78, 94, 92, 106, 74, 70, 80, 88, 124, 82, 93, 84, 127, 68, 118, 64, 99, 103, 124, 64, 96, 70, 127, 88, 113, 102, 100, 105, 114, 115, 116, 118, 32, 52, 55, 112, 124, 123, 115, 126, 97, 61, 115, 121, 119, 99, 114, 124, 4, 69, 11, 5, 1, 26, 8, 66, 6, 12, 3, 18, 73, 14, 6, 9, 27, 12, 11, 58, 68, 35, 40, 24, 31, 3 };
			// XOR undoes itself, so bytes for this table are produced by applying the same two
			// XORs to plain UTF-8 bytes. The cast keeps only the low 8 bits of i, so the mask
			// repeats every 256 bytes: index 3 and index 259 (0x103) get the same mask.
			for (int i = 0; i < EncodedBytes.Length; i++)
			{
				// The loop changes the array in place, so it must run exactly once; a second pass
				// would turn the bytes back into their stored form.
				EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 0xAA);
			}
		}
	}
}
