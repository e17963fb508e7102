using UnityEngine;

// Obsolete继承UnityEvent的事件类型，原游标选中事件
public class ListViewBaseEvent : UnityEngine.Events.UnityEvent<int, BaseListViewItem> { }
