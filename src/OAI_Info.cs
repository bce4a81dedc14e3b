/*
 * Holds the key and organization identifier given to every OpenAIApi built here.
 */
using UnityEngine;


public class OAI_Info 
{

    public const string openIAapi_Key = "YOUR_OPENAI_API_KEY";
    public const string openIAapi_Organization = "YOUR_OPENAI_ORGANIZATION_ID";

}
