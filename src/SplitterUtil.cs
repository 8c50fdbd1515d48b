/*
 * Splits one comma-separated line into fields, dropping empty fields and carriage returns. A field
 * wrapped in double quotes loses its quotes. A quoted field that contains commas is split apart by
 * string.Split and then joined back together here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
 
// We need our own splitter because Ouya is stupid
public class SplitterUtil
{
	public static string[] split(string content)
	{
		List<string> splittedStrings = new List<string>();
		char[] delimiterChars = {','};
		string[] contentOfLine = content.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
		
		bool quoted = false;
		string withQuote = string.Empty;
		foreach(string rawPart in contentOfLine)
		{
			//<strip return here>
			string part = rawPart.Replace("\r",string.Empty);
			
			// Example: a,"b,c",d splits into a, "b and c". Here "b opens a quoted field and c"
			// closes it, giving a, b,c and d.
			if(quoted)
			{
				if(part.EndsWith("\""))
				{
					//finished
					withQuote = withQuote+","+part.Substring(0,part.Length-1);
					splittedStrings.Add(withQuote);
					withQuote = string.Empty;
					quoted = false;
				}
				else
				{
					withQuote = withQuote+","+part;
				}
			}
			else if(part.Length > 1 && part.StartsWith("\"") && part.EndsWith("\""))
			{
				// quoted, no comma inside
				splittedStrings.Add(part.Substring(1,part.Length-2));
			}
			else if(part.StartsWith("\"") && (!part.EndsWith("\"") || part.Length == 1))
			{
				//need to ungroup
				quoted = true;
				withQuote+= part.Substring(1);
			}
			else
			{
				splittedStrings.Add(part);
			}
		}
		
		return splittedStrings.ToArray();
	}
}
