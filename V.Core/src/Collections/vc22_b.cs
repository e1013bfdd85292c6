/*
 * Event data for list notifications: a start index that stays -1 unless a constructor sets it, and
 * an array of the affected items that stays null unless one is passed.
 */
using System;

namespace V.Core.Collections
{
	public class vc22_b : EventArgs
	{
		private int startIndex = -1;
		private Array array = null;

		public vc22_b()
		{
		}

		public vc22_b( int startAt )
		{
			this.startIndex = startAt;
		}

		public vc22_b( int startAt, Array with )
		{
			this.startIndex = startAt;
			this.array = with;
		}

		public vc22_b( Array with )
		{
			this.array = with;
		}

		public int StartIndex {
			get {
				return startIndex;
			}
		}

		public Array ItemsArray {
			get {
				return array;
			}
		}
	}
}
