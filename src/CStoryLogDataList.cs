/*
 * Keeps log entries in the order they are added and returns them by index; the log window uses the
 * count as its row count. GetData throws for any index outside zero to count minus one.
 */
using System.Collections.Generic;

public class CStoryLogDataList
{
	////////////////////////////////////////////////////////////////////////
	//	Constructor/Destructor

	public CStoryLogDataList()
	{
		m_List = new List< CStoryLogData >();
	}


	////////////////////////////////////////////////////////////////////////
	//	Function

	public void	Add( CStoryLogData LogData )
	{
		m_List.Add( LogData );
	}


	public int	GetNumof()
	{
		return ( m_List.Count );
	}


	public CStoryLogData	GetData( int Index )
	{
		return ( m_List[ Index ] );
	}


	////////////////////////////////////////////////////////////////////////
	//	Variable

	private	List< CStoryLogData >	m_List;
}
