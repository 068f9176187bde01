/*
 * Holds one or more pages of a Facebook friends list in the Graph API shape: data, plus paging
 * with before/after cursors. MergeState folds each newly fetched page into the list built up so
 * far, so callers can keep requesting pages while HasNextPage is true.
 */
using System;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Core;

namespace Alsanor.Adv5.Services
{
	[Serializable]
	public class FacebookFriends
	{
		[SerializeField]
		private FacebookUser[] data = new FacebookUser[0];
		[SerializeField]
		private PagingInfo paging = new PagingInfo();

		public bool HasNextPage
		{
			get
			{
				return paging.Next;
			}
			private set
			{
				paging.Next = value;
			}
		}

		public string NextPageToken
		{
			get
			{
				return paging.Cursors.NextPageToken;
			}
			private set
			{
				paging.Cursors.NextPageToken = value;
			}
		}

		public string PreviousPageToken
		{
			get
			{
				return paging.Cursors.PreviousPageToken;
			}
			private set
			{
				paging.Cursors.PreviousPageToken = value;
			}
		}

		public FacebookUser[] Friends
		{
			get
			{
				return data;
			}
			private set
			{
				data = value;
			}
		}

		/// <summary>
		/// Appends the other page's friends after the ones already held and takes over its cursors
		/// and next flag. For example, merging a 25-friend second page into 25 held friends leaves
		/// 50, with the tokens taken from page two.
		/// </summary>
		public void MergeState(FacebookFriends other)
		{
			Friends = Friends.Concat(other.Friends).ToArray();
			NextPageToken = other.NextPageToken;
			PreviousPageToken = other.PreviousPageToken;
			HasNextPage = other.HasNextPage;
		}
	}

	[Serializable]
	public class PagingInfo
	{
		[SerializeField]
		private string next;
		[SerializeField]
		private CursorInfo cursors = new CursorInfo();

		public CursorInfo Cursors
		{
			get
			{
				return cursors;
			}
		}

		public bool Next
		{
			get
			{
				return !next.IsNullOrEmpty();
			}

			set
			{
				// Only whether the stored string is empty matters, so true is kept as placeholder
				// text and false as null.
				next = value ? "next" : null;
			}
		}
	}

	[Serializable]
	public class CursorInfo
	{
		[SerializeField]
		private string before;
		[SerializeField]
		private string after;

		public string NextPageToken
		{
			get
			{
				return after;
			}
			set
			{
				after = value;
			}
		}

		public string PreviousPageToken
		{
			get
			{
				return before;
			}
			set
			{
				before = value;
			}
		}
	}
}
