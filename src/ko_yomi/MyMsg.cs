/*
 * Looks up strings from the ko_yomi.MyResource resources by a prefix plus a four-digit id, and
 * shows them in message boxes. The error, information and confirmation boxes can append extra text
 * to the message. Their caption is string 1 joined with string 3, 4 or 5. Only the confirmation
 * boxes return the user's Yes/No choice.
 */
using System.Resources;
using System.Windows.Forms;

namespace ko_yomi {
	public class MyMsg {
		private ResourceManager rm;

		public MyMsg() {
			rm = new ResourceManager( "ko_yomi.MyResource", GetType().Assembly );
		}

		public string GetString( int id ) {
			// Id 7 becomes key "str0007"; the format pads to four digits but does not cut longer
			// ids, so 12345 gives "str12345".
			return rm.GetString( string.Format( "str{0:0000}", id ) );
		}

		public void ShowError( int id ) {
			MessageBox.Show( rm.GetString( string.Format( "err{0:0000}", id ) ), GetString(1)+GetString(3), MessageBoxButtons.OK, MessageBoxIcon.Stop );
		}

		public void ShowError( int id, string etc ) {
			string s = rm.GetString( string.Format( "err{0:0000}", id ) ) + etc;
			MessageBox.Show( s, GetString(1)+GetString(3), MessageBoxButtons.OK, MessageBoxIcon.Stop );
		}

		public void ShowInf( int id ) {
			MessageBox.Show( rm.GetString( string.Format( "inf{0:0000}", id ) ), GetString(1)+GetString(4), MessageBoxButtons.OK, MessageBoxIcon.Information );
		}

		public void ShowInf( int id, string etc ) {
			string s = rm.GetString( string.Format( "inf{0:0000}", id ) ) + etc;
			MessageBox.Show( s, GetString(1)+GetString(4), MessageBoxButtons.OK, MessageBoxIcon.Information );
		}

		public DialogResult ShowCfm( int id ) {
			return MessageBox.Show( rm.GetString( string.Format( "cfm{0:0000}", id ) ), GetString(1)+GetString(5), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation );
		}

		public DialogResult ShowCfm( int id, string etc ) {
			string s = rm.GetString( string.Format( "cfm{0:0000}", id ) ) + etc;
			return MessageBox.Show( s, GetString(1)+GetString(5), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation );
		}
	}
}
