/// <summary>
/// Ключи PlayerPrefs и идентификаторы покупок.
/// </summary>
public struct SettingStruct
{
	// Статистика игрока в PlayerPrefs
	public const string IDPlayerDeath = "player_death";
	/// <summary>
	/// Renaming any of these keys leaves values already saved under the old string unread, since
	/// PlayerPrefs finds entries only by exact key.
	/// </summary>
	public const string IDPlayerLastLostDNA = "player_last_lost_dna";
	public const string IDPlayerLastLostEXP = "player_last_lost_exp";
	public const string IDLastPlayerKiller = "last_player_killer";
	public const string IDEnemiesKilled = "enemies_killed";
	public const string IDBossesKilled = "bosses_killed";
	public const string IDPlanktonsKilled = "planktons_killed";

	// "No ads" is stored under the same id as its product, so the writer and the readers agree.
	public const string noAdsIsDisabledblabla = "no_ads";
	/// <summary>
	/// As a const alias it always holds the same string as noAdsIsDisabledblabla, so that line is
	/// the only place to change it.
	/// </summary>
	public const string InAppIDNoAds = noAdsIsDisabledblabla;

	// Покупки
	public const string InAppIDHpExp = "hp_exp_pack";
	/// <summary>
	/// The generic pack ids run from dna_pack_1 to dna_pack_5; each store id below is a store
	/// prefix plus one of these strings.
	/// </summary>
	public const string InAppIDPack1 = "dna_pack_1";
	public const string InAppIDPack2 = "dna_pack_2";
	public const string InAppIDPack3 = "dna_pack_3";
	public const string InAppIDPack4 = "dna_pack_4";
	public const string InAppIDPack5 = "dna_pack_5";

	// Идентификаторы покупок в магазинах
	public const string InAppIDPackAppleID1 = "apple_dna_pack_1";
	public const string InAppIDPackAppleID2 = "apple_dna_pack_2";
	public const string InAppIDPackAppleID3 = "apple_dna_pack_3";
	public const string InAppIDPackAppleID4 = "apple_dna_pack_4";
	public const string InAppIDPackAppleID5 = "apple_dna_pack_5";
	/// <summary>
	/// Every store has exactly five ids, and the number at the end matches the generic pack with
	/// the same number.
	/// </summary>
	public const string InAppIDPackGoogleID1 = "google_dna_pack_1";
	public const string InAppIDPackGoogleID2 = "google_dna_pack_2";
	public const string InAppIDPackGoogleID3 = "google_dna_pack_3";
	public const string InAppIDPackGoogleID4 = "google_dna_pack_4";
	public const string InAppIDPackGoogleID5 = "google_dna_pack_5";
	public const string InAppIDPackAmazonID1 = "amazon_dna_pack_1";
	public const string InAppIDPackAmazonID2 = "amazon_dna_pack_2";
	public const string InAppIDPackAmazonID3 = "amazon_dna_pack_3";
	public const string InAppIDPackAmazonID4 = "amazon_dna_pack_4";
	public const string InAppIDPackAmazonID5 = "amazon_dna_pack_5";
	/// <summary>
	/// These twenty store ids are plain strings here; nothing in this struct ties one to its
	/// generic pack besides the shared number.
	/// </summary>
	public const string InAppIDPackWindowsID1 = "windows_dna_pack_1";
	public const string InAppIDPackWindowsID2 = "windows_dna_pack_2";
	public const string InAppIDPackWindowsID3 = "windows_dna_pack_3";
	public const string InAppIDPackWindowsID4 = "windows_dna_pack_4";
	public const string InAppIDPackWindowsID5 = "windows_dna_pack_5";
}
