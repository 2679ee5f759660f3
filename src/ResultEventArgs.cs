using System;

public sealed class ResultEventArgs : EventArgs
{
	public void SetData(ResultData value)
	{
		_Exception = value;
	}
	private ResultData _Exception;
	public ResultEventArgs()
	{
	}

	public ResultData GetData()
	{
		return _Exception;
	}
}
