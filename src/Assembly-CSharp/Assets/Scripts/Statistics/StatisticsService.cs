/*
 * Builds the exercise statistics and collects their results. InitializeInScene clears the shared
 * results parameter, fills the statists dictionary from the product filter and then from the
 * vehicle filter, and subscribes every statist to the data bus. It raises OnServiceReady only if
 * all subscriptions succeed. OnExerciseEndInScene makes each statist close its pending state, then
 * writes each header and value into the context together with one concatenated XML string.
 * FinalizeInScene unsubscribes every statist, and OnDestroy drops the dictionary.
 */
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Framework.Component;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

public class StatisticsService : TellaDor.Services.MonoService, IStatisticService
{
    [Inject] private IDataBusService busService;
    [Inject] private IContextService context;
    [Inject] private IInfractionService infractionService;
    [Inject] private IConfiguration configuration;
    [Inject] private IVehicleService vehicleService;

    private readonly string logTag = "StatisticsService";

    /// <summary>
    /// Keyed by StatisticId.Id. Dictionary.Add throws on a repeated id, so the vehicle list is
    /// filtered against the ids that are already present.
    /// </summary>
    private Dictionary<int, Statist> statists;

    private ResultsParam resultsOfStatistics;

    public StatisticsService()
    {
    }
    public override event TellaDor.Services.ServiceReady OnServiceReady;
    public override event TellaDor.Services.ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // A true result means another instance already exists. The method reports failure and
        // returns before it touches any state.
        if (this.CheckInstance())
        {
            if (OnServiceFailed != null)
                OnServiceFailed(this, InstrumentalSimulationException.ExceptionCode.RUNTIME_ERROR, 1, string.Format("Service {0} has been instanced twice", ServiceName));

            return;
        }

        // List.Find returns null when no entry has this key, and the ClearValues call on the next
        // line would then throw.
        resultsOfStatistics = configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals("RESULTS_STATISTICS"));
        resultsOfStatistics.ClearValues();

        statists = new Dictionary<int, Statist>();

        // The order matters: the product filter is applied first, and the vehicle filter only adds
        // ids that are still missing, so product entries win on a clash.
        AddStatisticsByProduct();
        AddStatisticsByVehicle();

        bool isErrorInSubscription = false;

        try
        {
            SubscribeBus();
        }
        catch (Exception ex)
        {
            logger.LogError(logTag, ex.ToString());

            if (ObjectUtil.IsNotNull(OnServiceFailed))
                OnServiceFailed(this, InstrumentalSimulationException.ExceptionCode.FW_INITIALIZATION,1, ex.Message);

            isErrorInSubscription = true;
        }


        //Invoke callbacks
        if (!isErrorInSubscription)
        {
            IsServiceReady = true;

            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady(this);
        }
    }

    public void FinalizeInScene()
    {
        if (ObjectUtil.IsNull(statists))
            return;

        foreach (Statist statist in statists.Values)
        {
            // Each statist removes its own bus or infraction subscription.
            statist.OnDisable();
        }
    }

    void OnDestroy()
    {
        if (ObjectUtil.IsNotNull(statists))
        {
            statists.Clear();
            statists = null;
        }
    }

    public void OnExerciseEndInScene() {
        logger.Log(logTag, "OnExerciseEndInScene: Starts");
        if (ObjectUtil.IsNotNull(context))
        {
            string xmlStatistics = string.Empty;
            // This assumes InitializeInScene has filled statists; if it is still null, the foreach
            // throws.
            foreach (Statist statist in statists.Values)
            {
                // OnFinalValue must come before GetResponse so that open timer spans and active
                // edges are included. A null response is left out of both the context and the XML.
                statist.OnFinalValue();
                if (statist.GetResponse() == null)
                    continue;
                context.CurrentExerciseStatistics.Add(statist.Header, statist.GetResponse().ToString());
                // The nodes are joined with no root element, for example "<A>2</A><B>3.5</B>".
                xmlStatistics += statist.BuildXmlNode();
            }
            context.XmlStatistics = xmlStatistics;
            logger.Log(logTag, "OnExerciseEndInScene: Exercise Statistics obtained: \n" + xmlStatistics);
        }
        this.IsServiceReady = false;
    }

    /// <summary>
    /// Linear search that returns the first EndExerciseStatist whose Header matches. Statists of
    /// other types are never returned, and the result is null when nothing matches.
    /// </summary>
    public Statist GetStaticInfo(string header)
    {
        Statist statisticToReturn = null;
        foreach(Statist statistic in statists.Values)
        {
            if(statistic is EndExerciseStatist && ((EndExerciseStatist)statistic).Header.Equals(header))
            {
                statisticToReturn = statistic;
                break;
            }
        }
        return statisticToReturn;
    }

    // Suscribe callbacks on databus
    private void SubscribeBus()
    {
        // If one statist throws, the loop stops and the rest stay unsubscribed; InitializeInScene
        // catches the exception.
        foreach (Statist statist in statists.Values)
            statist.SubscribeBus(busService);
    }

    private void AddStatisticsByProduct()
    {
        // The `as` cast yields null when the resource is missing or is not a StatisticsFilter, and
        // Unity's object bool check then takes the logging branch.
        StatisticsFilter statFilter = Resources.Load<ScriptableObject>(configuration.ProductModel.ProductStatisticsFilter) as StatisticsFilter;
        if (!statFilter)
        {
            logger.Log(logTag, "Not found product statistics filter");
            return;
        }

        AddStatisticsByType(statFilter.IdsToAdd);
    }

    private void AddStatisticsByType(List<StatisticId> statisticsToAdd)
    {
        foreach (StatisticId statisticId in statisticsToAdd)
        {
            // The default branch adds no statist, but AddStatisticsAsResultsParamValue below still
            // runs for that id.
            switch (statisticId.StatistType)
            {
                case StatisticId.StatisticsType.Counter:
                    statists.Add(statisticId.Id, new StatistCounter(statisticId.Header, statisticId.DataBusId));
                    break;
                case StatisticId.StatisticsType.ActiveCounter:
                    statists.Add(statisticId.Id, new StatistActiveCounter(statisticId.Header, statisticId.DataBusId));
                    break;
                case StatisticId.StatisticsType.InfractionCounter:
                    // Infraction counters take the InfractionId and the service instead of a bus
                    // key.
                    statists.Add(statisticId.Id, new StatistInfractionCounter(statisticId.Header, statisticId.InfractionId, infractionService));
                    break;
                case StatisticId.StatisticsType.EndExercise:
                    statists.Add(statisticId.Id, new EndExerciseStatist(statisticId.Header, statisticId.DataBusId, statisticId.LocutionKey));
                    break;
                case StatisticId.StatisticsType.ActiveTimer:
                    statists.Add(statisticId.Id, new StatistActiveTimer(statisticId.Header, statisticId.DataBusId));
                    break;
                case StatisticId.StatisticsType.ValueTimer:
                    // The GearId is the target value that the timer compares bus values against.
                    statists.Add(statisticId.Id, new StatistValueTimer(statisticId.Header, statisticId.DataBusId, statisticId.GearId));
                    break;
                default:
                    break;
            }

            AddStatisticsAsResultsParamValue(statisticId);
        }
    }

    private void AddStatisticsByVehicle()
    {
        StatisticsFilter statFilter = vehicleService.StaticInfo.StatisticsFilter;
        if (!statFilter)
        {
            logger.Log(logTag, "Not found vehicle statistics filter");
            return;
        }          

        // FindAll keeps only ids that are not yet in statists, which keeps the Add calls below
        // from hitting a duplicate key.
        AddStatisticsByType(statFilter.IdsToAdd.FindAll(id => !statists.ContainsKey(id.Id)));
    }

    public ResultsParam GetResultsOfStatistics()
    {
        return resultsOfStatistics;
    }

    private void AddStatisticsAsResultsParamValue(StatisticId statisticsId)
    {
        // Only statistics marked InResultsScreen get a results entry. It carries the header and
        // locution key, empty strings for the remaining fields, and the same "RESULTS_STATISTICS"
        // key used to look up this parameter.
        if (statisticsId.InResultsScreen)
            resultsOfStatistics.AddValue(statisticsId.Header, statisticsId.LocutionKey, string.Empty, string.Empty, string.Empty, string.Empty,
            string.Empty, "RESULTS_STATISTICS");
    }
}
