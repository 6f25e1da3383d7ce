// using TellaDor.SimulatorModes.Detailed; (namespace absent from the code base, nothing here uses it)
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

/// <summary>
/// Sand container for a shovel or dumper body that runs its logic on a fixed timer. Each tick it
/// turns the shovel pitch into a 0..1 inclination ratio. From that ratio, the fill level and
/// whether the digger touches sand, it sets the dig, push and throw manipulators, the steamroller
/// and the drag intensity. Each tick starts from HOLD, so a state lasts only while its conditions
/// still hold.
/// </summary>
public class SandContainer : CMaterialContainer
{

    [Tooltip("Manipulators de tipo THROWER que elevan los vértices que están delante de la pala en la misma medida que el DIGGER baja los que toca cuando está en PUSH, consiguiendo un efecto de desplazamiento de arena.")]
    public SandManipulator[] _manipulatorsPush;
                                             
    [Tooltip("Manipulator que se encarga de elevar los vértices que hay bajo la pala cuando esta deja caer la arena.")]
    public SandManipulator _manipulatorThrow;

    [Tooltip("Manipulator que se encarga de bajar los vértices que interactuan con la pala cuando esta está cavando.")]
    public SandManipulator _manipulatorDigg;
    
    [Tooltip("Clase que aplica una resistencia al vehículo en función a la cantidad de arena que esté empujando.")]
    public SandDrag _sandDrag;

    [Tooltip("SteamRoller para aplanar la tierra con la base de la pala. Si existe steamRoller el vehículo cava o empuja al acelerar hacia delante y aplana cuando no lo hace")]
    public VehicleSteamroller shovelSteamRoller;

    
    [Tooltip("Vector de dirección óptimo de la pala para cavar o empujar arena.")]
    public Transform _optimumShovelDirection;


    [Tooltip("Marca el límite superior de la pala para calcular la altura de la misma. Esta información se utiliaz para calcular la cantidad de arena que se manipula respecto al tamaño de la pala")]
    public Transform _shovelTopRerefence;

    [Tooltip("Marca el límite inferior trasero de la pala. Si se deja vacio este límite es el mismo que el ShovelFrontFloor")]
    public Transform _shovelRearFloorRerefence;
    
    [Tooltip("Tiempo en segundos que pasa entre iteración e iteración. Útil para mantener el mismo funcionamiento en distintos equipos independientemente de la tasa de frames.")]
    public float timeToUpdate = 0.04f;

    [Tooltip("Velocidad mínima que debe llevar la pala en el vector de dirección adecuado para que el DIGGER cave al nivel que esta seteado. Si la velocidad es menor se empieza a aplicar un modificador para reducir el valor de cavado del diggeŕ")]
    public float minSpeedToDigg = 0.05f;
    
    [Tooltip("Los valores maxInclination y minInclination son los valores límite para cavar o soltar arena. Más allá de esos valores la pala no hace ni la una ni la otra.")]
    public float maxInclination;
    [Tooltip("Los valores maxInclination y minInclination son los valores límite para cavar o soltar arena. Más allá de esos valores la pala no hace ni la una ni la otra.")]
    public float minInclination;

    #region necessaryPropertiesToShovelManipulators
    [HideInInspector]
    public bool isBackArm;

    [HideInInspector]
    public bool isSleeping;

    /// <summary>
    /// True when the main vehicle has a DumperControl; a dumper then refuses to unload over an
    /// unassigned zone.
    /// </summary>
    private bool isDumper; 
    
    /// <summary>
    /// Frame time gathered since the last tick; the logic in Update runs once this reaches
    /// timeToUpdate.
    /// </summary>
    private float timedUpdate;
    
    private float _inclination;

    /// <summary>
    /// Smoothed wheel-torque sum kept from the previous IsVehicleAccelerating call.
    /// </summary>
    private float lastAccumulatedForce;
    
    [Tooltip("Entre los valores maxInclination y minInclination setea el ratio de inclinación en que la maquina empieza a soltar arena")]
    public float _startThrowRatio = 0.5f;
    
    [Tooltip("Entre los valores maxInclination y minInclination setea el ratio de inclinación en que la maquina empieza a cavar arena")]
    public float _startDiggRatio = 0.65f;
    
    /// <summary>
    /// Shovel pitch mapped onto 0..1 between minInclination and maxInclination, then compared with
    /// the dig and throw start ratios and with the cargo ratio.
    /// </summary>
    private float _inclinationRatio;

    private float normalizedMinInclination, normalizedMaxInclination, rawInclination, normalizedInclination, auxInclination, realAngle, forwardAngle;

    /// <summary>
    /// whatPusherisWorking holds the index of the push manipulator that last took sand; pushers
    /// after it are closed on the next tick.
    /// </summary>
    private int sign, whatPusherisWorking, numberOfWheels;

    public bool invertRatio = false;
    
    #endregion
    
   
    /// <summary>
    /// Sets the cargo type, detects a dumper, caches the wheel count used to average torque, and
    /// marks each push manipulator as a pusher. Drag gets a maximum intensity of two per pusher,
    /// which matches the two steps Update adds for each full pusher.
    /// </summary>
    protected override void OnVehicleReady()
    {
       
        base.OnVehicleReady();
        tCargo = CargoType.SAND;
        isDumper = vehicleService.MainVehicle.GetComponentInVehicle<DumperControl>() != null;
        numberOfWheels = vehicleService.MainVehicle.Dynamics.Wheels.WheelStates().Length;

        foreach (SandManipulator manipulator in _manipulatorsPush)
        {
            manipulator.IsPusher();
        }
        

        if (_sandDrag != null)
        {
            _sandDrag.Init(vehicleService, _manipulatorsPush.Length * 2);
        }
    }

    /// <summary>
    /// An empty container is always allowed. With cargo, some unload zone or the remote flag is
    /// needed. A rock zone in range rejects unloading unless the remote flag is set, and for a
    /// dumper an unassigned zone rejects it even when remote.
    /// </summary>
    public override bool IsInRightZone()
    {
        if (_cargo > 0)
        {
            if (_checker._unloadZoneContainers.Count == 0 && !_checker._isInRemoteZone)
            {
                return false;
            }
            foreach (UnloadZoneContainer zone in _checker._unloadZoneContainers)
            {
                if (zone._unloadZone == UnloadZone.Rocks || zone._unloadZone == UnloadZone.RockDumper ||
                    zone._unloadZone ==  UnloadZone.RockLoadZone)
                {
                    if (!_checker._isInRemoteZone)
                    {
                        return false;
                    }
                }

                if (isDumper && zone._unloadZone == UnloadZone.None)
                {
                    return false;
                }
                
            }

            return true;
        }
        
        return true;
    }


    
    public override void SetCargoRatio(float cargoRatio)
    {
        cargoRatio = Mathf.Clamp(cargoRatio, 0f, 100f);
     
        // Takes a percentage: 25 becomes 0.25 and sets a quarter of the maximum cargo.
        cargoRatio/=100.0f;
     
        SetCargo(cargoRatio*_userContainer.MaxCargo);
    }
   
    protected void Update()
    {
       

        // Stays true on frames that skip the timed block below.
        isSleeping = true;
        timedUpdate += Time.deltaTime;
        // With timeToUpdate at 0.04 and 60 frames per second (about 0.0167 each), the block runs
        // every third frame. The timer is then reset to zero, so any excess time is dropped.
        if (timedUpdate >= timeToUpdate)
        {
            
            isSleeping = false;
            // Re-enabled every tick, and switched off again below only while the vehicle
            // accelerates into digging or pushing.
            if (shovelSteamRoller != null)
            {
                shovelSteamRoller.enabled = true;
            }

            if (_manipulatorThrow != null)
            {
                _manipulatorThrow._containerState = TContainerState.HOLD;
            }

            if (_manipulatorDigg != null)
            {
                _manipulatorDigg._containerState = TContainerState.HOLD;
            }
            // Uses the index from the previous tick: with three pushers and index 1, only pusher 2
            // is closed.
            for (int i = 0; i < _manipulatorsPush.Length; i++)
            {   
                
               
                if (i > whatPusherisWorking)
                {
                    _manipulatorsPush[i].closedPusher = true;
                }
                else
                {
                    _manipulatorsPush[i].closedPusher = false;
                }
                _manipulatorsPush[i].SetContainerState(TContainerState.HOLD);
            }
            _containerState = TContainerState.HOLD;
            timedUpdate = 0;
            int intensity = 0;
            // C fills the container to 100 percent and V empties it.
            if (Input.GetKeyDown(KeyCode.C))
            {
                SetCargoRatio(100f);
            }

            if (Input.GetKeyDown(KeyCode.V))
            {
                SetCargoRatio(0f);
            }
            
            // Shifts the range so minInclination becomes zero; for example, min 10 and max 70 give
            // a span of 60.
            normalizedMaxInclination = maxInclination;
            normalizedMaxInclination = normalizedMaxInclination - minInclination;
            normalizedMinInclination = 0f;

            


            // Gives the angle below a sign, so pitch on the other side of the reference comes out
            // negative.
            sign = Vector3.Dot(Vector3.Cross(angleSign, transform.up), transform.right) > 0 ? -1 : 1;
            
            // Vector3.Angle returns 0 to 180 degrees between world down and the shovel's forward
            // axis.
            rawInclination = sign*Vector3.Angle(Vector3.down, transform.forward);

            normalizedInclination = rawInclination - minInclination;



            // Example: min 10, max 70 and raw 55 give 45 / 60 = 0.75, or 0.25 with invertRatio.
            _inclinationRatio = normalizedInclination / normalizedMaxInclination;
            
            _inclinationRatio = invertRatio ? 1 - _inclinationRatio : _inclinationRatio;
            
        
            // Clamped to 0..1, so pitch outside the range behaves like its nearer end.
            _inclinationRatio = _inclinationRatio < 0f ? 0f : _inclinationRatio;
           
            _inclinationRatio = _inclinationRatio > 1? 1 : _inclinationRatio;
            

            // Digging and pushing need the digger in sand; throwing is considered only out of
            // sand.
            if (IsInShortSand())
            {
                if (_manipulatorDigg != null)
                {
                    // Digs when the container is not full and the ratio has reached
                    // _startDiggRatio. In addition, the load must be below that start ratio, or no
                    // more than 0.1 above the inclination ratio, or the shovel must be fully
                    // tilted. With ratio 0.7 and start 0.65, a load of 0.75 digs but 0.85 pushes.
                    if (GetCargoRatio < 1 && _inclinationRatio >= _startDiggRatio
                        && (GetCargoRatio < _startDiggRatio || GetCargoRatio <= _inclinationRatio + 0.1f ||
                            _inclinationRatio == 1))
                    {
                        
                        
                        
                        // Without a steamroller the state is set directly. With one, digging and
                        // pushing happen only while accelerating; otherwise the digger stays in
                        // HOLD while the steamroller flattens.
                        if (shovelSteamRoller == null)
                        {
                            _manipulatorDigg._containerState = TContainerState.DIGG;
                        }
                        else
                        {
                            if (IsVehicleAccelerating() && shovelSteamRoller != null)
                            {
                                _manipulatorDigg._containerState = TContainerState.DIGG;
                                shovelSteamRoller.enabled = false;
                            }
                        }

                        // Adds one intensity step when the digger's vertex average exceeds 0.02.
                        if (_manipulatorDigg.VertexAverageInManipulator() > 0.02f)
                        {
                            intensity++;
                        }
                    }
                    else
                    {
                        if (shovelSteamRoller == null)
                        {
                            _manipulatorDigg._containerState = TContainerState.PUSH;
                        }
                        else
                        {
                            if (IsVehicleAccelerating() && shovelSteamRoller != null)
                            {
                                _manipulatorDigg._containerState = TContainerState.PUSH;
                                shovelSteamRoller.enabled = false;
                            }
                        }

                        _manipulatorDigg.SpeedBasedMod = SpeedBasedDiggModifier();

                        // Pushers fill in order: the first one not yet full throws, records its
                        // index and ends the loop, while each full pusher before it adds two
                        // intensity steps. With three full pushers and no drag component,
                        // intensity reaches 6 = 3 × 2 and the digger returns to HOLD.
                        if (_manipulatorDigg._containerState == TContainerState.PUSH)
                        {
                            for (int i = 0; i < _manipulatorsPush.Length; i++)
                            {
                                // Checked again on each pass because a full pusher can switch the
                                // digger to HOLD.
                                if (_manipulatorDigg._containerState == TContainerState.PUSH)
                                {
                                    SetAuxPushModifier(_manipulatorsPush[i]);
                                }

                                if (_manipulatorsPush[i].ManipulatorFillRatio < 1)
                                {
                                    
                                    _manipulatorsPush[i].SetContainerState(TContainerState.THROW);
                                    whatPusherisWorking = i;
                                    // A pusher filled past the drag's start ratio adds one step of
                                    // drag.
                                    if (_sandDrag != null && _manipulatorsPush[i].ManipulatorFillRatio >=
                                        _sandDrag.pushedSandRatioToStartWorking)
                                    {
                                        intensity++;
                                    }

                                    break;
                                }
                                else
                                {
                                    intensity += 2;
                                    if (intensity == (_sandDrag != null ? _sandDrag.maxIntensity : _manipulatorsPush.Length * 2))
                                    {
                                        _manipulatorDigg._containerState = TContainerState.HOLD;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (_manipulatorThrow != null && GetCargoRatio > 0f && (_inclinationRatio == 0 ||
                     (GetCargoRatio > _inclinationRatio && _inclinationRatio < _startThrowRatio)))
            {
                // Reached out of sand with cargo when the shovel is at the bottom of its range, or
                // below _startThrowRatio with the load above the ratio. For example, with start
                // 0.5 and ratio 0.3, a load of 0.4 throws and 0.2 holds.
                _manipulatorThrow._containerState = TContainerState.THROW;
                _containerState = TContainerState.THROW;
            }


            // Sent every tick; SandDrag reacts only when the value changes.
            if (_sandDrag != null)
            {
                _sandDrag.SetDragIntensity(intensity);
            }

            // Kept for the next speed estimate.
            if (_optimumShovelDirection != null)
            {
                prevOptimumShovelDirection = _optimumShovelDirection.position;
            }
        }
    }

    /// <summary>
    /// Takes the shovel's movement since the position stored on the last tick and divides it by
    /// this frame's deltaTime. It then converts the result to the direction's local axes and passes
    /// the forward (z) speed, with bounds 0.005 and minSpeedToDigg, to MathUtils.Scale. The result
    /// is clamped to 0..1.
    /// </summary>
    private float SpeedBasedDiggModifier()
    {
       
        Vector3 velocity = (_optimumShovelDirection.position - prevOptimumShovelDirection) / Time.deltaTime;
        velocity = _optimumShovelDirection.InverseTransformVector(velocity);
        return Mathf.Clamp(MathUtils.Scale(velocity.z, 0.005f, minSpeedToDigg, 0, 1f), 0f, 1f);
    }

    /// <summary>
    /// The pusher's fill modifier follows the digger's fill ratio.
    /// </summary>
    public void SetAuxPushModifier(SandManipulator pushManipulator)
    {
        pushManipulator.pushManipulatorFillLevelModifier = _manipulatorDigg.ManipulatorFillRatio;
    }

    public bool IsInShortSand()
    {
        return ObjectUtil.IsNotNull(_manipulatorDigg) && _manipulatorDigg.IsInSand;
    }

    public Vector3 ShovelFrontFloor()
    {
        return _manipulatorDigg._floorRef.position;
    }

    /// <summary>
    /// Sums the drive torque of all wheels, moves a quarter of the way from the last smoothed sum,
    /// and compares the per-wheel average with 1000. From rest, four wheels at 2000 each give
    /// averages of 500, 875 and then 1156, so sustained torque registers on the third check.
    /// </summary>
    private bool IsVehicleAccelerating()
    {
       
        float accumulatedWheelTorque = 0f;
        foreach (var wheel in vehicleService.MainVehicle.Dynamics.Wheels.WheelStates())
        {
            accumulatedWheelTorque += wheel.driveTorque;
        }
        accumulatedWheelTorque = Mathf.Lerp(lastAccumulatedForce, accumulatedWheelTorque, 0.25f);

        lastAccumulatedForce = accumulatedWheelTorque;


       return accumulatedWheelTorque / numberOfWheels > 1000f;

    }
}
