/*
 * Decides whether the subscription is valid and stores the answer in validSubscription.
 * ValidateSubscription must run as a coroutine: it copies the sub_* settings and first tries the
 * server. It posts the customer id to the start-date endpoint, and if that reply is empty or
 * "ERROR" it posts to the creation endpoint and asks again. On success it adds subLength days to
 * the start date, caches the formatted expiry in PlayerPrefs and compares it with now. If the last
 * request failed, it falls back to the cached expiry. The coroutines share state through the www,
 * subStartDate and connEstablished fields.
 */
using UnityEngine;
using System.Collections;
using System;

//*********************************************************************************	
//*********************************************************************************	

[System.Serializable]
public class TSS_Sub_Manager : MonoBehaviour
{

	//*********************************************************************************	
	//************************************************ CLASS VARIABLES
	//*********************************************************************************	
	
	[System.NonSerialized]
	public static TSS_Sub_Manager subManager;
	
	
	// Public class variables
	public	bool validSubscription;
	
	// Private class variables
	private string dateStingFormat = "yyyy'-'MM'-'dd HH':'mm':'ss";
	
	/// <summary>
	/// PlayerPrefs key under which the formatted expiry date is cached.
	/// </summary>
	private string subExpiryHashTag;
	private string subActivationCode;
	private string subValidationURL;
	private string subGetStartDateURL;
	private string customerDBField;
	private WWW www;
	private string subStartDate;
	private DateTime subExpiryDate;
	private string subExpiryDateString;
	private int	subLength;
	/// <summary>
	/// Reflects only the most recently finished request.
	/// </summary>
	private bool connEstablished;
	
	


	//*********************************************************************************	
	//********** Construct / Init
	//*********************************************************************************	
	
	public virtual void Awake() {
		
		// Each instance overwrites the static reference, so the last one to wake wins; it is not
		// kept across scene loads.
		subManager = this;
	}
	
	//*********************************************************************************	
		
	public virtual IEnumerator ValidateSubscription( Hashtable platformSettings, string hashTag ) {
		
		TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "Begin." );
		
		subExpiryHashTag = hashTag;
		subActivationCode = (string) platformSettings["sub_unique_id"];
		subValidationURL = (string) platformSettings["sub_validation_url"];
		subGetStartDateURL = (string) platformSettings["sub_start_date_url"];
		customerDBField = (string) platformSettings["sub_id_field_name"];
		subLength = (int) platformSettings["sub_lengh"];
		
		// Waits until the whole online attempt, including any creation request, has finished.
		yield return StartCoroutine( ValidateWithInternetConnection() );
		
		if ( connEstablished == false ) {
			ValidateWithLocalSettings();
		}
		
		TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "End." );
		
	}
	
	
	//*********************************************************************************	
	
	public virtual IEnumerator ValidateWithInternetConnection() {
		
		yield return StartCoroutine( GetSubStartDateFromDB() );
		
		// An empty reply or the literal "ERROR" counts as no record, so one is created and the
		// start date is fetched again.
		if ( string.IsNullOrEmpty( subStartDate ) || subStartDate == "ERROR" ) {
			yield return StartCoroutine( CreateNewSubscription() );
			yield return StartCoroutine( GetSubStartDateFromDB() );
		}
		
		// If the creation succeeded but the second fetch failed, this is false and validation
		// falls back to the local cache.
		if ( connEstablished == true ) {
			
			// The cache is refreshed on every successful online check, so the offline path later
			// sees the newest expiry.
			ConvertToExpiryDate();
			SetLocalExpiryDate( subExpiryDateString );
			
			// Now equal to the expiry still counts as valid, because SubscriptionExpired only
			// tests for strictly later.
			if ( SubscriptionExpired( System.DateTime.Now, subExpiryDate ) == false ) {
				TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "Internet subscription is valid." );
				validSubscription = true;
			} else {
				TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "Internet Subscription is out of date." );
				validSubscription = false;
			}
		}
	}
			
	//*********************************************************************************	

	
	public virtual IEnumerator GetSubStartDateFromDB () {
		
		WWWForm form = new WWWForm();
	    // Posts the sub_unique_id value under the field name taken from sub_id_field_name.
	    form.AddField( customerDBField, subActivationCode );
		
		www = new WWW( subGetStartDateURL, form );
		yield return www;
		
		
		// A non-empty error means failure, and subStartDate keeps whatever value it held before.
		if ( string.IsNullOrEmpty( www.error ) == false ) {
				
			TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "No database connection - " + www.error  );
			connEstablished = false;
			
		} else {
			
			TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "Connected to database." );
			
			// Raw body text, which may itself be "ERROR".
			subStartDate = www.text;
			
			connEstablished = true;
			
		}

	}
	
	//*********************************************************************************	
	
	public virtual IEnumerator CreateNewSubscription () {
		
		WWWForm form = new WWWForm();
	    form.AddField( customerDBField, subActivationCode );
		
		www = new WWW( subValidationURL, form );
		yield return www;
		
		
		if ( string.IsNullOrEmpty( www.error ) == false ) {
			
			TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", www.error );
			connEstablished = false;
			
		} else {
			
			TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "New subscription created." );
			
			// ValidateWithInternetConnection overwrites this straight away with the second
			// start-date fetch.
			subStartDate = www.text;
			
			connEstablished = true;
			
		}	
		
	}
	
	//*********************************************************************************	
	
	public virtual void ValidateWithLocalSettings() {
		
		
		// Without a cached expiry the subscription is treated as invalid.
		if ( PlayerPrefs.HasKey( subExpiryHashTag ) ) {
			
			string localExpiryDateString = GetLocalExpiryDate();
			// Convert.ToDateTime parses with the current culture and throws FormatException if the
			// text is not a date.
			DateTime localExpiryDate = Convert.ToDateTime( localExpiryDateString );
					
			if ( SubscriptionExpired( System.DateTime.Now, localExpiryDate ) == false ) {
				
				TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "Local subscription is valid." );
				validSubscription = true;
			} else {
				
				TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "Local subscription is out of date." );
				validSubscription = false;
			}
			
		} else {
			
			TSS_MSG.LogDebugMessage( "TSS_Sub_Manager", "Local expiry date does not exist." );
			validSubscription = false;
		}
	}
	
	
	//*********************************************************************************	
	
	public virtual void ConvertToExpiryDate() {

		// A start date at midnight with subLength 365 gives an expiry exactly 365 days later at
		// midnight.
		subExpiryDate = Convert.ToDateTime( subStartDate ).AddDays ( subLength );
		subExpiryDateString = subExpiryDate.ToString( dateStingFormat );
		
	}
	
	
	//*********************************************************************************	
	
	
	public virtual bool SubscriptionExpired( DateTime date01, DateTime date02 ) {
		
		return date01 > date02;
	}
	
	//*********************************************************************************	
	//********** Set and get methods
	//*********************************************************************************	
	
	public virtual void SetLocalExpiryDate( object expiryDate ) {
		
		PlayerPrefs.SetString( subExpiryHashTag, Convert.ToString( expiryDate ) );
	}
	
	
	//*********************************************************************************	
	
	public virtual string GetLocalExpiryDate() {
		
		// Returns an empty string when the key is absent, which is why ValidateWithLocalSettings
		// checks HasKey first.
		return PlayerPrefs.GetString( subExpiryHashTag );
	
	}
	
	




	

	
}// end class
