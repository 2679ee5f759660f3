/*
 * Event arguments carrying one ResultData value, set through SetData and read through GetData.
 */
using System;

public sealed class ResultEventArgs : EventArgs
{
	public void SetData(ResultData value)
	{
		_data = value;
	}
	private ResultData _data;
	public ResultEventArgs()
	{
	}

	public ResultData GetData()
	{
		return _data;
	}
}
