/*
 * Gender strings; Both is what ForMale and ForFemale accept for either gender.
 */
namespace IXNETEC.Business {
	public class PlayerCustomGender {
		public const string Male = "Male";
		public const string Female = "Female";
		public const string Both = "Both";
	}
}
