/*
 * Writes a tutorial's progress row into the open save transaction.
 */
using IXNETEC.Business;

namespace IXNETEC.Models {
	public static class UserTutorialDao {
		public static void Save (UserTutorial userTutorial) {
			UserDatabase.Save (userTutorial);
		}
	}
}
