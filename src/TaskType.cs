/*
 * Base class for the task kinds that track one Task's goal. Create turns a numeric type ID into
 * the matching subclass, which wraps the Task. StartExecution subscribes the subclass to its game
 * event once, StopExecution unsubscribes it, and in between the subclass reports counts through
 * MakingTaskProgress. Progress is read and written through the wrapped Task, so all of a task's
 * state lives there.
 */
using UnityEngine;

public abstract class TaskType 
{
	protected Task m_task;
	protected bool m_alreadySubscribed;

	public bool IsComplete { get; private set; }
	protected int TaskProgress { get { return m_task.GetProgress(); } set { m_task.SetProgress(value); } }

	public TaskType(Task task) { m_task = task; }

	protected abstract void SubscribeToRightEvent(bool subscribe);

	public static TaskType Create(int typeID, Task task)
	{
		switch ((TaskTypeID)typeID)
		{
			case TaskTypeID.DropRows: return new DropRows_TaskType(task);
			case TaskTypeID.CollectScore: return new CollectScore_TaskType(task);
			case TaskTypeID.DropTopRows: return new DropTopRows_TaskType(task);
			case TaskTypeID.Drop1RowXtimes: return new Drop1RowXtimes_TaskType(task);
			case TaskTypeID.Drop2RowsXtimes: return new Drop2RowsXtimes_TaskType(task);
			case TaskTypeID.Drop3RowsXtimes: return new Drop3RowsXtimes_TaskType(task);
			case TaskTypeID.Drop4RowsXtimes: return new Drop4RowsXtimes_TaskType(task);
			case TaskTypeID.Drop5RowsXtimes: return new Drop5RowsXtimes_TaskType(task);
			case TaskTypeID.MakeCombo2Xtimes: return new MakeCombo2Xtimes_TaskType(task);
			case TaskTypeID.MakeCombo3Xtimes: return new MakeCombo3Xtimes_TaskType(task);
			case TaskTypeID.MakeCombo4Xtimes: return new MakeCombo4Xtimes_TaskType(task);
			case TaskTypeID.MakeCombo5Xtimes: return new MakeCombo5Xtimes_TaskType(task);
			case TaskTypeID.MakeCombo6Xtimes: return new MakeCombo6Xtimes_TaskType(task);
			case TaskTypeID.CleanFiledXtimes: return new CleanFiledXtimes_TaskType(task);
		}

		// IDs with no matching case fall through to null, so callers must handle a null result.
		return null;
	}

	public virtual void StartExecution()
	{
		// The flag keeps repeated StartExecution calls from subscribing the same handler twice.
		if (!m_alreadySubscribed)
		{
			m_alreadySubscribed = true;
			SubscribeToRightEvent(subscribe: true);
		}
	}

	public virtual void StopExecution()
	{
		// StopExecution always unsubscribes and clears the flag, even if StartExecution never ran.
		m_alreadySubscribed = false;
		SubscribeToRightEvent(subscribe: false);
	}

	protected void MakingTaskProgress(int taskProgress)
	{
		EventManager.MakeProgressTaskEvent.SafeInvoke(taskProgress);
		// With TaskValue 10, a progress of 10 or more marks the task complete, while 9 does not;
		// nothing here ever sets IsComplete back to false.
		if(taskProgress >= m_task.TaskValue)
		{
			IsComplete = true;
		}
	}
}
