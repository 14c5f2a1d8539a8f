/*
 * Holds one event record with ID, user, time, event type and note; no constructor sets ID.
 */
namespace ElveLor
{
 using System;
/// <summary>
/// Event 的摘要说明。
/// </summary>
	public class Event
	{
		public string		ID;
		public string		UserID;
		public System.DateTime	OperateTime;
		public EventType	EventType;
		public string		Note;
		//无参构造函数
		public Event()
		{
		}
		//有参构造函数
		public Event(string userID,EventType eventType,DateTime operateTime,string note)
		{
			this.UserID	= userID;
			this.EventType	= eventType;
			this.OperateTime= operateTime;
			this.Note	= note;
		}
		//有参构造函数
		public Event(EventType eventType,string note)
		{
			this.EventType	= eventType;
			// Stamps the local time at construction; UserID stays null in this overload.
			this.OperateTime= System.DateTime.Now;
			this.Note	= note;
		}
	}
}
