/*
 * Connects .NET event handlers to the outgoing events of a COM object through its connection
 * point. The constructor stores the object as a connection-point container. The first handler
 * added for any event looks up one connection point and creates a shared list. Every add then
 * calls Advise with a new sink helper that holds just that handler and its cookie. A remove finds
 * the first helper whose delegate of that event kind equals the handler, calls Unadvise on its
 * cookie and drops it. When the last helper of any kind is removed, the connection point is
 * released and both fields go back to null, so the next add starts over; all add and remove bodies
 * lock on the instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

#pragma warning disable 1591

namespace ArchiveOCX
{
	internal sealed partial class IArchiveOCXEvents_EventProvider : IArchiveOCXEvents_Event, IDisposable
	{
		/// <summary>
		/// Set only by the constructor. Init queries it each time the connection point has to be
		/// acquired again, so it must be a valid container before any handler is added.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One list serves every event kind. Each entry is a sink helper with exactly one delegate
		/// field filled, so Count equals the number of live Advise connections. It is null before
		/// the first add and again after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Also serves as the initialized flag: each add calls Init while it is null, and a remove
		/// that empties the list releases it and sets it back to null.
		/// </summary>
		private UCOMIConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Runs under the instance lock from an add accessor when no connection point is held. It
		/// replaces the helper list with a new empty one, so it relies on no helpers being
		/// registered at that moment.
		/// </summary>
		private void Init()
		{
			UCOMIConnectionPoint tmp_ConnectionPoint = null;
			// Identifier of the outgoing event interface whose connection point is requested. It
			// is passed by ref because the interop signature of FindConnectionPoint requires it.
			Guid tmp_Guid = new Guid(new byte[]{(byte)0xEC, (byte)0x27, (byte)0x6A, (byte)0x40, (byte)0x5E, (byte)0x4C, (byte)0x6B, (byte)0x44, (byte)0x9B, (byte)0xC4, (byte)0xCF, (byte)0x52, (byte)0x1D, (byte)0xBA, (byte)0xED, (byte)0x73});
			// The connection point is stored in the field only after this call returns, so a throw
			// here leaves the field null and the next add tries again.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp_Guid, out tmp_ConnectionPoint);
			m_ConnectionPoint = tmp_ConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// The add and remove bodies below repeat for every event in this class. They differ only
		/// in which delegate field of the sink helper is set or compared.
		/// </summary>
		public event IArchiveOCXEvents_Exit_EventHandler Exit_
		{
			add
			{
				// Locking on this keeps Init, Advise and the list update together, so two
				// concurrent adds cannot both see a null connection point and each run Init.
				lock(this)
				{
					// Setup happens lazily: on the first subscription of any event kind, or on the
					// first one after the list was emptied and released.
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					// Each handler gets its own Advise. Three Exit_ handlers therefore mean three
					// sinks on the connection point, each with a distinct cookie.
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					// The cookie is kept on the helper so that remove can later Unadvise exactly
					// this sink.
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_Exit_Delegate = value;
					// The helper joins the list only after Advise succeeded. If Advise throws, the
					// list is unchanged.
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					// A null list, meaning nothing is subscribed yet or everything was already
					// released, counts as zero. The loop then does not run, and the remove does
					// nothing.
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						// Only helpers created by an Exit_ add have this field set, so helpers for
						// other events are skipped. Delegate.Equals compares target and method, so
						// a handler added twice has to be removed twice.
						if ((null != tmp_SinkHelper.m_Exit_Delegate) && tmp_SinkHelper.m_Exit_Delegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							// tmp_Count was read before RemoveAt, so a value of 1 means the list
							// is now empty. Example: with one Exit_ helper and one OnClick helper,
							// removing the Exit_ handler sees 2 and keeps the connection point;
							// removing the OnClick handler afterwards sees 1 and releases it.
							if (tmp_Count == 1)
							{
								// Drops the runtime wrapper's reference to the connection point.
								// Nulling both fields afterwards routes the next add through Init
								// again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// The loop stops at the first match. RemoveAt has shifted the later
							// entries, so the index and count no longer line up with the list.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// CopyPaste follows the same shape. A helper registered here is never matched by any other
		/// event's remove.
		/// </summary>
		public event IArchiveOCXEvents_CopyPasteEventHandler CopyPaste
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					// Only this one delegate field is set, which is how a remove tells this
					// helper's event kind apart.
					tmp_SinkHelper.m_CopyPasteDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						// A handler that was never added here, or was added to a different event,
						// matches nothing. The loop runs out and the remove does nothing, without
						// throwing.
						if ((null != tmp_SinkHelper.m_CopyPasteDelegate) && tmp_SinkHelper.m_CopyPasteDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// GetFileName handlers share the connection point and helper list with every other event
		/// in this class.
		/// </summary>
		public event IArchiveOCXEvents_GetFileNameEventHandler GetFileName
		{
			add
			{
				lock(this)
				{
					// If other events already hold subscriptions, the connection point exists and
					// Init is skipped, so the existing list keeps its helpers.
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_GetFileNameDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_GetFileNameDelegate) && tmp_SinkHelper.m_GetFileNameDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							// Unadvise uses the cookie recorded when this helper was added.
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// ItemDelete uses the same subscribe and unsubscribe scheme, keyed on the helper's
		/// ItemDelete delegate.
		/// </summary>
		public event IArchiveOCXEvents_ItemDeleteEventHandler ItemDelete
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_ItemDeleteDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					// The count is taken once, before any removal. It drives both the loop bound
					// and the last-helper test below.
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_ItemDeleteDelegate) && tmp_SinkHelper.m_ItemDeleteDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// DragItem, wired through its own delegate field on the shared helper type.
		/// </summary>
		public event IArchiveOCXEvents_DragItemEventHandler DragItem
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_DragItemDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_DragItemDelegate) && tmp_SinkHelper.m_DragItemDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							// Whichever event removes the final helper releases the connection
							// point, even when that event is unrelated to the one first added.
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// ItemInsert follows the same pattern; each add registers one more sink.
		/// </summary>
		public event IArchiveOCXEvents_ItemInsertEventHandler ItemInsert
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					// On success, a new COM connection exists for this single handler until the
					// matching remove unadvises it.
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_ItemInsertDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_ItemInsertDelegate) && tmp_SinkHelper.m_ItemInsertDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// ItemPlay, keyed on the helper's ItemPlay delegate.
		/// </summary>
		public event IArchiveOCXEvents_ItemPlayEventHandler ItemPlay
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_ItemPlayDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						// Helpers are compared in insertion order, so among equal handlers the
						// earliest subscription is removed first.
						if ((null != tmp_SinkHelper.m_ItemPlayDelegate) && tmp_SinkHelper.m_ItemPlayDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnPaint uses the same add and remove logic as the other events.
		/// </summary>
		public event IArchiveOCXEvents_OnPaintEventHandler OnPaint
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_OnPaintDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_OnPaintDelegate) && tmp_SinkHelper.m_OnPaintDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							// Unadvise runs after the helper has left the list. The break that
							// follows keeps the shifted list from being read further.
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnKeyPress, keyed on the helper's OnKeyPress delegate.
		/// </summary>
		public event IArchiveOCXEvents_OnKeyPressEventHandler OnKeyPress
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					// This delegate is assigned after Advise returns. It is still inside the lock,
					// but not before the sink is registered.
					tmp_SinkHelper.m_OnKeyPressDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_OnKeyPressDelegate) && tmp_SinkHelper.m_OnKeyPressDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnDeactivate uses the same scheme with its own delegate field.
		/// </summary>
		public event IArchiveOCXEvents_OnDeactivateEventHandler OnDeactivate
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_OnDeactivateDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_OnDeactivateDelegate) && tmp_SinkHelper.m_OnDeactivateDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								// This release happens only when the list has just become empty,
								// so no remaining sink still depends on the connection point.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnDestroy, keyed on the helper's OnDestroy delegate.
		/// </summary>
		public event IArchiveOCXEvents_OnDestroyEventHandler OnDestroy
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_OnDestroyDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						// The null check skips helpers that belong to other events before Equals
						// is called.
						if ((null != tmp_SinkHelper.m_OnDestroyDelegate) && tmp_SinkHelper.m_OnDestroyDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnDblClick follows the same add and remove logic.
		/// </summary>
		public event IArchiveOCXEvents_OnDblClickEventHandler OnDblClick
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_OnDblClickDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					// With an empty or null list, the loop is skipped and nothing changes.
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_OnDblClickDelegate) && tmp_SinkHelper.m_OnDblClickDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnCreate, keyed on the helper's OnCreate delegate.
		/// </summary>
		public event IArchiveOCXEvents_OnCreateEventHandler OnCreate
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_OnCreateDelegate = value;
					// The list grows by one entry for every add, including repeated adds of the
					// same handler.
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_OnCreateDelegate) && tmp_SinkHelper.m_OnCreateDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnClick uses the same subscribe and unsubscribe pattern.
		/// </summary>
		public event IArchiveOCXEvents_OnClickEventHandler OnClick
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_OnClickDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_OnClickDelegate) && tmp_SinkHelper.m_OnClickDelegate.Equals(value))
						{
							// Only this entry leaves the list; helpers for other events or other
							// OnClick handlers stay registered.
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// OnActivate, the last event here, also shares the single connection point.
		/// </summary>
		public event IArchiveOCXEvents_OnActivateEventHandler OnActivate
		{
			add
			{
				lock(this)
				{
					if (m_ConnectionPoint == null) Init();
					IArchiveOCXEvents_SinkHelper tmp_SinkHelper = new IArchiveOCXEvents_SinkHelper();
					int tmp_Cookie;
					m_ConnectionPoint.Advise(tmp_SinkHelper, out tmp_Cookie);
					tmp_SinkHelper.m_dwCookie = tmp_Cookie;
					tmp_SinkHelper.m_OnActivateDelegate = value;
					m_aEventSinkHelpers.Add(tmp_SinkHelper);
				}
			}
			remove
			{
				lock(this)
				{
					int tmp_Index;
					int tmp_Count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					for (tmp_Index = 0; tmp_Index < tmp_Count; tmp_Index++)
					{
						IArchiveOCXEvents_SinkHelper tmp_SinkHelper;
						tmp_SinkHelper = (IArchiveOCXEvents_SinkHelper) m_aEventSinkHelpers[tmp_Index];
						if ((null != tmp_SinkHelper.m_OnActivateDelegate) && tmp_SinkHelper.m_OnActivateDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(tmp_Index);
							m_ConnectionPoint.Unadvise(tmp_SinkHelper.m_dwCookie);
							// Compare the count taken before removal with 1 to decide whether the
							// connection point can be released.
							if (tmp_Count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException when the object does not expose the
		/// connection-point container interface, so a bad argument fails here rather than at the
		/// first add. The list and connection point stay null until then.
		/// </summary>
		public IArchiveOCXEvents_EventProvider(object ConnectionPointContainer)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer) ConnectionPointContainer;
		}

		/// <summary>
		/// Calls Cleanup and then GC.SuppressFinalize, so the finalizer is skipped once Dispose has
		/// run.
		/// </summary>
		public void Dispose()
		{
			Cleanup();
			GC.SuppressFinalize(this);
		}
	}
}
#pragma warning restore 1591
