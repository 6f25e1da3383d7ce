/// <summary>
/// Converts session parameters in both directions between numeric enum values written as strings
/// and simulator names. A ToSim input that does not parse as an int comes back unchanged. Unknown
/// values fall back as follows: scenario goes to Testland both ways, day time to NIGHT or
/// TWENTYTWOHOUR, non-SUNNY weather to RAINY or CLOUDY, non-AUTOMATIC transmission to MANUAL, and
/// MANUAL back to MODULABLE. The vehicle always becomes MERCEDES_ACTROS_TRAILER, and an unknown
/// payload distribution stays unchanged. Hours 8 to 18 all become DAY, but DAY returns TENHOUR.
/// Payload size divides by 100 to two decimals in the current culture, so 250 becomes 2.50, and the
/// reverse multiplies by 100.
/// </summary>
public static class SocratesParametersTranslator {
	
	public static string TranslateScenarioToSim(string val) {
		var result = val;
		
		int targetVal;
		if (int.TryParse(val, out targetVal))
		{
			switch ((ScenarioType)targetVal)
			{
			case ScenarioType.MOUNTAINPASS:
				result = "MountainPass";
				break;
				
			case ScenarioType.TESTLAND:
				result = "Testland";
				break;
				
			case ScenarioType.MINELAND:
				result = "Mineland";
				break;
				
			default:
				result = "Testland";
				break;
			}
		}
		
		return result;
	}

	public static string TranslateDayTimeToSim(string val) {
		var result = val;
		
		int targetVal;
		if (int.TryParse(val, out targetVal))
		{
			switch ((DayNightCycleType)targetVal)
			{
			case DayNightCycleType.EIGHTHOUR:
			case DayNightCycleType.NINEHOUR:
			case DayNightCycleType.TENHOUR:
			case DayNightCycleType.ELEVENHOUR:
			case DayNightCycleType.TWELVEHOUR:
			case DayNightCycleType.THIRTEENHOUR:
			case DayNightCycleType.FOURTEENHOUR:
			case DayNightCycleType.FIFTEENHOUR:
			case DayNightCycleType.SIXTEENHOUR:
			case DayNightCycleType.SEVENTEENHOUR:
			case DayNightCycleType.EIGHTTEENHOUR:
				result = "DAY";
				break;

			case DayNightCycleType.NINETEENHOUR:
				result = "DUSK";
				break;

			case DayNightCycleType.SEVENHOUR:
				result = "DAWN";
				break;

			default:
				result = "NIGHT";
				break;
			}
		}
		
		return result;
	}

	public static string TranslateWeatherTypeToSim(string val)
	{
		var result = val;
		
		int targetVal;
		if (int.TryParse(val, out targetVal))
		{
			result = (WeatherType)targetVal == WeatherType.SUNNY ? "SUNNY" : "RAINY";
		}
		
		return result;
	}

	public static string TranslateVehicleToSim(string val)
	{
		var result = val;
		
		int targetVal;
		if (int.TryParse(val, out targetVal))
		{
			result = "MERCEDES_ACTROS_TRAILER";
		}
		
		return result;
	}

	public static string TranslateTransmissionTypeToSim(string val)
	{
		var result = val;
		
		int targetVal;
		if (int.TryParse(val, out targetVal))
		{
			result = (TransmissionType)targetVal == TransmissionType.AUTOMATIC ? "AUTOMATIC" : "MANUAL";
		}
		
		return result;
	}

	public static string TranslatePayLoadSizeToSim(string val) 
	{
		var result = val;
		
		int targetVal;
		if (int.TryParse(val, out targetVal)) {
			result = string.Format("{0:0.00}", targetVal / 100f);
		}
		
		return result;
	}

	public static string TranslatePayLoadDistributionToSim(string val)
	{
		var result = val;
		
		int targetVal;
		if (int.TryParse(val, out targetVal))
		{
			switch ((PayloadDistributionType)targetVal)
			{
			case PayloadDistributionType.MIDDLE:
				result = "MIDDLE";
				break;
				
			case PayloadDistributionType.FRONT:
				result = "FRONT";
				break;
				
			case PayloadDistributionType.BACK:
				result = "BACK";
				break;
			}
		}
		
		return result;
	}

	public static string TranslateScenarioToSocrates(string val)
	{
		var result = val;
		
		switch (val)
		{
		case "MountainPass":
			result = ((int)ScenarioType.MOUNTAINPASS).ToString();
			break;
			
		case "Testland":
			result = ((int)ScenarioType.TESTLAND).ToString();
			break;
			
		case "Mineland":
			result = ((int)ScenarioType.MINELAND).ToString();
			break;
			
		default:
			result = ((int)ScenarioType.TESTLAND).ToString();
			break;
		}
		
		return result;
	}
	
	public static string TranslateDayTimeToSocrates(string val)
	{
		string result = val;
		
		switch (result)
		{
		case "DAY":
			result = ((int)DayNightCycleType.TENHOUR).ToString();
			break;
		
		case "DUSK":
			result = ((int)DayNightCycleType.NINETEENHOUR).ToString();
			break;

		case "DAWN":
			result = ((int)DayNightCycleType.SEVENHOUR).ToString();
			break;
		
		default:
			result = ((int)DayNightCycleType.TWENTYTWOHOUR).ToString();
			break;
		}
		
		return result;
	}
	
	public static string TranslateTransmissionTypeToSocrates(string val)
	{
		return val == "MANUAL" ? ((int)(TransmissionType.MODULABLE)).ToString() : ((int)(TransmissionType.AUTOMATIC)).ToString();
	}

	public static string TranslateVehicleToSocrates(string val)
	{
		var result = val;
		
		if (val == "MERCEDES_ACTROS_TRAILER")
		{
			result = ((int)VehicleType.MERCEDES_ACTROS_TRAILER).ToString();
		}
		else
		{
			result = ((int)VehicleType.MERCEDES_ACTROS_TRAILER).ToString();
		}
		
		return result;
	}
	
	public static string TranslateWeatherTypeToSocrates(string val)
	{
		return val == "SUNNY" ? ((int)(WeatherType.SUNNY)).ToString() : ((int)(WeatherType.CLOUDY)).ToString();
	}
	
	public static string TranslatePayLoadDistributionToSocrates(string val)
	{
		var result = val;
		
		switch (val)
		{
		case "MIDDLE":
			result = ((int)PayloadDistributionType.MIDDLE).ToString();
			break;
			
		case "FRONT":
			result = ((int)PayloadDistributionType.FRONT).ToString();
			break;
			
		case "BACK":
			result = ((int)PayloadDistributionType.BACK).ToString();
			break;
		}

		return result;
	}

	public static string TranslatePayLoadSizeToSocrates(string val) 
	{
		var result = val;
		
		float targetVal;
		
		if (float.TryParse(val, out targetVal))
		{
			result = string.Format("{0}", targetVal * 100);
		}
		
		return result;
	}
}
