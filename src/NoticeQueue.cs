/*
 * Plays notices one at a time in the order they arrive. AddToQueue appends to a growable list and
 * rebuilds the array copy that Update reads. Update works only on the head entry: it activates the
 * entry's object, starts it when idle and removes it once its progression reaches its duration.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class NoticeQueue : MonoBehaviour
{
	public Array queue = new Array();

	public NoticeData[] queueBuiltin;

	public NoticeData newNoticeData;

	public virtual void AddToQueue(Notice notice)
	{
		newNoticeData = new NoticeData();
		newNoticeData.notice = notice;
		newNoticeData.data = -1;
		queue.Add(newNoticeData);
		// The array is rebuilt after every change so that Update never reads a stale length.
		queueBuiltin = ((NoticeData[])queue.ToBuiltin(typeof(NoticeData)));
	}

	public virtual void AddToQueue(Notice notice, int data)
	{
		newNoticeData = new NoticeData();
		newNoticeData.notice = notice;
		newNoticeData.data = data;
		queue.Add(newNoticeData);
		queueBuiltin = ((NoticeData[])queue.ToBuiltin(typeof(NoticeData)));
	}

	public virtual void Update()
	{
		if (queueBuiltin.Length > 0)
		{
			queueBuiltin[0].notice.gameObject.active = true;
			queueBuiltin[0].notice.data = queueBuiltin[0].data;
			if (queueBuiltin[0].notice.progression == 0 && !queueBuiltin[0].notice.isPlaying)
			{
				// The coroutine runs on this queue component, not on the notice's own component.
				StartCoroutine_Auto(queueBuiltin[0].notice.PlayAnimation());
			}
			if (!(queueBuiltin[0].notice.progression < queueBuiltin[0].notice.duration))
			{
				// Removing the head moves the next entry to the front for the following frame.
				queue.RemoveAt(0);
				queueBuiltin = ((NoticeData[])queue.ToBuiltin(typeof(NoticeData)));
			}
		}
	}
}
