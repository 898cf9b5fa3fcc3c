/*
 * Capitalizes a leading ASCII lowercase letter and puts a space before every later ASCII capital,
 * so "maxSpeed" becomes "Max Speed"; an empty name gives an empty string.
 */
namespace ELMERIA
{
	internal class StringUtil
	{
		public static string HumanizeName(string name)
		{
			string result = string.Empty;
			bool first = true;
			foreach(char c in name)
			{
				if(first)
				{
					if(c >= 'a' && c <= 'z')
					{
						result += (char)(c + 'A' - 'a');
					}
					else
					{
						result += c;
					}
					first = false;
				}
				else
				{
					if(c >= 'A' && c <= 'Z')
					{
						result += " ";
					}
					result += c;
				}
			}

			return result;
		}
	}

}
