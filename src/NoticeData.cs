/*
 * Pairs a queued notice with an int payload, where -1 means none.
 */
using System;

[Serializable]
public class NoticeData
{
	public Notice notice;

	public int data = -1;
}
