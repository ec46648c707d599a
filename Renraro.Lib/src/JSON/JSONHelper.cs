/*
 * Makes a path of nested objects exist inside a JToken. Missing or null segments get new JObjects,
 * and the last segment gets a string.
 */
using Newtonsoft.Json.Linq;

namespace Renraro.JSON
{
    public class JSONHelper
    {

        public static void AddTokenByPath(JToken result, string[] splittedPath, string value, string fullPath = null, JToken prevJToken = null)
        {
            for (int i = 0; i < splittedPath.Length; i++)
            {
                var path = splittedPath[i];
                JToken resultByPath = result.SelectToken(path);
                // Existing non-null segments are kept, including the last, so a value already
                // present is not overwritten. For example, ['a','b'] with 'x' on {} gives
                // {'a':{'b':'x'}}.
                if (resultByPath == null || (resultByPath.Type == JTokenType.Null)) 
                {
                    if(i < splittedPath.Length - 1)
                    {
                        JToken newJToken = new JObject();
                        ((JObject)result)[path] = newJToken;
                    }
                    else if (i == splittedPath.Length - 1)
                    {
                        if (fullPath != null && prevJToken is not null)
                        {
                            // Underscores in fullPath become dots for the lookup in prevJToken, so
                            // 'a_b' reads 'a.b'. A token that isn't found keeps the passed value.
                            value = (string)prevJToken.SelectToken(fullPath.Replace('_', '.')) ?? value;
                        }

                        ((JObject)result)[path] = JToken.FromObject(value);
                    }
                    // Selects again so that the next segment continues from the token just
                    // created.
                    resultByPath = result.SelectToken(path);
                }
                result = resultByPath;
            }
        }
    }
}
