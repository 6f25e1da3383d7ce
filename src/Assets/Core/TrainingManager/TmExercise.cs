using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Zenject;

namespace TrainingManager
{
	/// <summary>
	/// Clase que abstrae la totalidad de un ejercicio del simulador
	/// </summary>
	public class TmExercise : IDisposable
	{
		/// <summary>
		/// Zenject calls this constructor, and XmlSerializer needs a parameterless one too, so the
		/// lists start empty before deserialization fills them.
		/// </summary>
		[Inject]
		public TmExercise()
		{
			Init();
		}

		/// <summary>
		/// Goals is not created here and stays null until AddGoal or AddGoals. Calling Init again
		/// replaces the other lists and drops their contents.
		/// </summary>
		public void Init()
		{
			SpawnPoints = new List<TMSpawnPoint>();
			Assets = new List<TMAsset>();
			Triggers = new List<TMTrigger>();
			Entities = new List<TMEntity>();
			UserVehicleScripts = new List<TMScript>();
			RuntimeScripts = new List<TMScript>();
			Resources = new List<TMResource>();
		}

		/// <summary>
		/// Mï¿½todo para carga la plantilla de un ejercicio
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool LoadExercise(string path)
		{
			return false;
		}

		[XmlArray("spawnpoints"), XmlArrayItem("spawnpoint")]
		public List<TMSpawnPoint> SpawnPoints { get; set; }

		[XmlArray("assets"), XmlArrayItem("asset")]
		public List<TMAsset> Assets { get; set; }

		[XmlArray("triggers"), XmlArrayItem("trigger")]
		public List<TMTrigger> Triggers { get; set; }
		
		[XmlArray("entities"), XmlArrayItem("entity")]
		public List<TMEntity> Entities { get; set; }
		
		[XmlArray("runtime"), XmlArrayItem("script")]
		public List<TMScript> RuntimeScripts { get; set; }

		[XmlArray("uservehicle"), XmlArrayItem("script")]
		public List<TMScript> UserVehicleScripts { get; set; }

		/// <summary>
		/// May be null; AddGoal and GetGoal both allow for that.
		/// </summary>
		[XmlArray("goals"), XmlArrayItem("goal")]
		public List<TMGoal> Goals { get; set; }

		[XmlAttribute("evalModeObjetives")]
		public bool EvaluationModeObjetives { get; set; }

		[XmlAttribute("evalModePoints")]
		public bool EvaluationModePoints { get; set; }

		[XmlAttribute("evalModeEvaluation")]
		public bool EvaluationModeEvaluation { get; set; }

		[XmlAttribute("totalLicensePoints")]
		public int TotalLicensePoints { get; set; }

		[XmlArray("resources"), XmlArrayItem("resource")]
		public List<TMResource> Resources { get; set; }
		
		public void AddGoals(List<TMGoal> goals)
		{
			// Copies the given list, so later changes to the caller's list do not reach Goals; a
			// null argument throws ArgumentNullException.
			Goals?.Clear();
			Goals = null;
			Goals = new List<TMGoal>(goals);
		}
		
		public void AddGoal(TMGoal goal)
		{
			// Created on first add, since Init leaves Goals null.
			if (ObjectUtil.IsNull(Goals))
			{
				Goals = null;
				Goals = new List<TMGoal>();
			}

			Goals.Add(goal);
		}

		public TMGoal GetGoal(string alias)
		{
			TMGoal goal = null;
			
			// Returns the first goal whose alias matches, or null when none matches or Goals is
			// null.
			for (int i = 0; Goals != null && i < Goals.Count && goal == null; i++)
			{
				if (Goals[i].Alias == alias )
				{
					goal = Goals[i];
				}
			}

			return goal;
		}

		/// <summary>
		/// Método para añadir un punto de paso a la plantilla del ejercicio
		/// </summary>
		/// <param name="spawnPoint"></param>
		public bool AddSpawnPoint( TMSpawnPoint spawnPoint )
		{
			return ListExtensions.AddWithCheck( SpawnPoints , spawnPoint );
		}

		/// <summary>
		/// Método para eliminar un punto de paso a la plantilla del ejercicio
		/// </summary>
		/// <param name="spawnPoint"></param>
		public bool RemoveSpawnPoint( TMSpawnPoint spawnPoint )
		{
			return ListExtensions.RemoveWithCheck( SpawnPoints , spawnPoint );
		}

		/// <summary>
		/// Método para eliminar un punto de paso a la plantilla del ejercicio
		/// </summary>
		/// <param name="spawnpointId"></param>
		/// <returns></returns>
		public bool RemoveSpawnPoint( int spawnpointId )
		{
			// An unknown id gives null, which is then handed to RemoveWithCheck.
			var spawnpoint = GetSpawnPoint( spawnpointId );
			return ListExtensions.RemoveWithCheck( SpawnPoints , spawnpoint );
		}

		/// <summary>
		/// Mï¿½todo para modificar un punto de paso
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public void ModifySpawnPoint( TMSpawnPoint source , TMSpawnPoint destination )
		{
			// Id is copied too, so destination takes the source's identity. Scripts is assigned by
			// reference, so both objects then share one list.
			destination.Id = source.Id;
			destination.Name = source.Name;
			destination.Position = source.Position;
			destination.Angle = source.Angle;
			destination.InitialSpawnPoint = source.InitialSpawnPoint;
			destination.Enabled = source.Enabled;
			destination.Scripts = source.Scripts;
		}

		/// <summary>
		/// Método para obtener un punto de paso a partir su identificador
		/// </summary>
		/// <param name="spawnpointId"></param>
		/// <returns></returns>
		public TMSpawnPoint GetSpawnPoint( int spawnpointId )
		{
			TMSpawnPoint spawn = null;

			// Linear search that stops at the first match, so with duplicate ids only the first is
			// returned; null when no id matches.
			for ( int i = 0 ; i < SpawnPoints.Count && spawn == null ; i++ )
			{
				if ( SpawnPoints[ i ].Id == spawnpointId )
				{
					spawn = SpawnPoints[ i ];
				}
			}

			return spawn;
		}

		/// <summary>
		/// Método para añadir un asset a la plantilla del ejercicio
		/// </summary>
		/// <param name="asset"></param>
		public bool AddAsset( TMAsset asset )
		{
			return ListExtensions.AddWithCheck( Assets , asset );
		}

		/// <summary>
		/// Método para eliminar un asset de la plantilla del ejercicio
		/// </summary>
		/// <param name="asset"></param>
		public bool RemoveAsset( TMAsset asset )
		{
			return ListExtensions.RemoveWithCheck( Assets , asset );
		}

		/// <summary>
		/// Método para eliminar un asset de la plantilla del ejercicio
		/// </summary>
		/// <param name="assetId"></param>
		/// <returns></returns>
		public bool RemoveAsset( int assetId )
		{
			var asset = GetAsset( assetId );
			return ListExtensions.RemoveWithCheck( Assets , asset );
		}

		/// <summary>
		/// Método para modificar un asset
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public void ModifyAsset( TMAsset source , TMAsset destination )
		{
			// As with spawn points, Scripts ends up as the same list instance in source and
			// destination.
			destination.Id = source.Id;
			destination.Name = source.Name;
			destination.Prefab = source.Prefab;
			destination.Guid = source.Guid;
			destination.Position = source.Position;
			destination.Angle = source.Angle;
			destination.Size = source.Size;
			destination.Collisionable = source.Collisionable;
			destination.TransparencyLevel = source.TransparencyLevel;
			destination.Enabled = source.Enabled;
			destination.Scripts = source.Scripts;
		}

		/// <summary>
		/// Método para obtener un asset a partir de su identificador
		/// </summary>
		/// <param name="assetId"></param>
		/// <returns></returns>
		public TMAsset GetAsset( int assetId )
		{
			TMAsset spawn = null;

			// Same first-match search as GetSpawnPoint; null when the id is absent.
			for ( int i = 0 ; i < Assets.Count && spawn == null ; i++ )
			{
				if ( Assets[ i ].Id == assetId )
				{
					spawn = Assets[ i ];
				}
			}

			return spawn;
		}

		/// <summary>
		/// Método para añadir un trigger a la plantilla del ejercicio
		/// </summary>
		/// <param name="trigger"></param>
		public bool AddTrigger( TMTrigger trigger )
		{
			return ListExtensions.AddWithCheck( Triggers , trigger );
		}

		/// <summary>
		/// Método para modificar un trigger
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public void ModifyTrigger( TMTrigger source , TMTrigger destination )
		{
			// Scripts is shared by reference after this copy.
			destination.Id = source.Id;
			destination.Name = source.Name;
			destination.Position = source.Position;
			destination.Angle = source.Angle;
			destination.Size = source.Size;
			destination.Enabled = source.Enabled;
			destination.HaloType = source.HaloType;
			destination.Scripts = source.Scripts;
		}

		/// <summary>
		/// Método para eliminar un trigger de la plantilla del ejercicio
		/// </summary>
		/// <param name="trigger"></param>
		public bool RemoveTrigger( TMTrigger trigger )
		{
			return ListExtensions.RemoveWithCheck( Triggers , trigger );
		}

		/// <summary>
		/// Método para eliminar un trigger de la plantilla del ejercicio
		/// </summary>
		/// <param name="triggerId"></param>
		/// <returns></returns>
		public bool RemoveTrigger( int triggerId )
		{
			var trigger = GetTrigger( triggerId );
			return ListExtensions.RemoveWithCheck( Triggers , trigger );
		}

		/// <summary>
		/// Método para obtener un trigger a partir de su identificador
		/// </summary>
		/// <param name="triggerId"></param>
		/// <returns></returns>
		public TMTrigger GetTrigger( int triggerId )
		{
			TMTrigger spawn = null;

			for ( int i = 0 ; i < Triggers.Count && spawn == null ; i++ )
			{
				if ( Triggers[ i ].Id == triggerId )
				{
					spawn = Triggers[ i ];
				}
			}

			return spawn;
		}

		/// <summary>
		/// Método para añadir un entity a la plantilla del ejercicio
		/// </summary>
		/// <param name="entity"></param>
		public bool AddEntity( TMEntity entity )
		{
			return ListExtensions.AddWithCheck( Entities , entity );
		}

		/// <summary>
		/// Método para eliminar un entity de la plantilla del ejercicio
		/// </summary>
		/// <param name="entity"></param>
		public bool RemoveEntity( TMEntity entity )
		{
			return ListExtensions.RemoveWithCheck( Entities , entity );
		}

		/// <summary>
		/// Método para modificar un entity
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public void ModifyEntity( TMEntity source , TMEntity destination )
		{
			// Copies the traffic and speed fields along with the rest; Scripts is shared by
			// reference.
			destination.Id = source.Id;
			destination.Name = source.Name;
			destination.Position = source.Position;
			destination.Angle = source.Angle;
			destination.Size = source.Size;
			destination.Collisionable = source.Collisionable;
			destination.TransparencyLevel = source.TransparencyLevel;
			destination.TrafficRoute = source.TrafficRoute;
			destination.InitialSpeed = source.InitialSpeed;
			destination.FinalSpeed = source.FinalSpeed;
			destination.Speed = source.Speed;
			destination.Acceleration = source.Acceleration;
			destination.Enabled = source.Enabled;
			destination.Scripts = source.Scripts;
		}

		/// <summary>
		/// Método para eliminar un entity de la plantilla del ejercicio
		/// </summary>
		/// <param name="entityId"></param>
		/// <returns></returns>
		public bool RemoveEntity( int entityId )
		{
			var entity = GetEntity( entityId );
			return ListExtensions.RemoveWithCheck( Entities , entity );
		}

		/// <summary>
		/// Método para obtener un entity a partir de su identificador
		/// </summary>
		/// <param name="entityId"></param>
		/// <returns></returns>
		public TMEntity GetEntity( int entityId )
		{
			TMEntity entity = null;

			for ( int i = 0 ; i < Entities.Count && entity == null ; i++ )
			{
				if ( Entities[ i ].Id == entityId )
				{
					entity = Entities[ i ];
				}
			}

			return entity;
		}

		public bool AddResource( TMResource resource )
		{
			return ListExtensions.AddWithCheck( Resources , resource );
		}

		public bool RemoveResource( TMResource resource )
		{
			return ListExtensions.RemoveWithCheck( Resources , resource );
		}

		public bool RemoveResource( int resourceId )
		{
			var resource = GetResource( resourceId );
			return ListExtensions.RemoveWithCheck( Resources , resource );
		}

		public TMResource GetResource( int resourceId )
		{
			TMResource resource = null;

			for ( int i = 0 ; i < Resources.Count && resource == null ; i++ )
			{
				if ( Resources[ i ].Id == resourceId )
				{
					resource = Resources[ i ];
				}
			}

			return resource;
		}

		public void Dispose()
		{
			// After this the list properties are null, so any add, get or remove on them throws
			// until Init runs again.
			SpawnPoints.Clear();
			Assets.Clear();
			Triggers.Clear();
			RuntimeScripts.Clear();
			UserVehicleScripts.Clear();
			Resources.Clear();

			SpawnPoints = null;
			Assets = null;
			Triggers = null;
			RuntimeScripts = null;
			UserVehicleScripts = null;
			Resources = null;
		}

		public static void SaveFile( TmExercise db, string configFilePath )
		{
			// FileMode.Create truncates an existing file, so no old content is left behind.
			FileStream xmlConfigStream = new FileStream( configFilePath , FileMode.Create );

			XmlSerializer serializer = new XmlSerializer( typeof( TmExercise ) );

			serializer.Serialize( xmlConfigStream , db );

			//flush memory and close file stream
			xmlConfigStream.Flush();
			xmlConfigStream.Close();
		}

		public static string ToXml( TmExercise exercise )
		{
			// Serializes the runtime type. StringWriter reports UTF-16, so the XML declaration in
			// the result says utf-16.
			var serializer = new XmlSerializer( exercise.GetType() );

			using ( var textWriter = new StringWriter() )
			{
				serializer.Serialize( textWriter , exercise );
				return textWriter.ToString();
			}
		}
	}

	/// <summary>
	/// Clase que abstrae todas las locuciones del ejercicio
	/// </summary>
	public class TMExerciseLocutions : IDisposable
	{
		/// <summary>
		/// Locutions are looked up, replaced and removed by Alias.
		/// </summary>
		[Inject]
		public TMExerciseLocutions()
		{
			Init();
		}
			
		public void Init()
		{
			Locutions = new List<TMText>();
		}

		/// <summary>
		/// Mï¿½todo para carga la plantilla de un ejercicio
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool LoadExercise(string path)
		{
			return false;
		}

		[XmlArray("locutions"), XmlArrayItem("locution")]
		public List<TMText> Locutions { get; set; }

		/// <summary>
		/// Método para añadir un locution al ejercicio
		/// </summary>
		/// <param name="locution"></param>
		public bool AddLocution( TMText locution )
		{
			return ListExtensions.AddWithCheck( Locutions , locution );
		}

		/// <summary>
		/// Método para eliminar un locution del ejercicio
		/// </summary>
		/// <param name="locution"></param>
		public bool RemoveLocution( TMText locution )
		{
			return ListExtensions.RemoveWithCheck( Locutions , locution );
		}

		/// <summary>
		/// Método para eliminar un locution del ejercicio
		/// </summary>
		/// <param name="alias"></param>
		/// <returns></returns>
		public bool RemoveLocution( string alias )
		{
			var locution = GetLocution( alias );
			// With an unknown alias locution is null, and Remove then returns false unless the
			// list holds a null entry.
			return Locutions.Remove( locution );
		}

		/// <summary>
		/// Métodopara modificar una locución
		/// </summary>
		/// <param name="locution"></param>
		public void ModifyLocution( TMText locution )
		{
			// Replacement is remove-then-add keyed on Alias; when the alias is new this only adds.
			RemoveLocution( locution.Alias );
			AddLocution( locution );
		}
		
		/// <summary>
		/// Método para obtener un locution a partir de un alias
		/// </summary>
		/// <param name="alias"></param>
		/// <returns></returns>
		public TMText GetLocution( string alias )
		{
			TMText locution = null;

			for ( int i = 0 ; i < Locutions.Count && locution == null ; i++ )
			{
				if ( Locutions[ i ].Alias == alias )
				{
					locution = Locutions[ i ];
				}
			}

			return locution;
		}

		/// <summary>
		/// Método que envuelve todas las locuciones en un diccionario
		/// </summary>
		/// <returns></returns>
		public Dictionary<string , string> GetLocutionsDictionary()
		{
			Dictionary<string , string> locutions = new Dictionary<string , string>();

			foreach ( var locution in Locutions )
			{
				// Dictionary.Add throws on a duplicate or null alias, so aliases must be unique
				// and set.
				locutions.Add( locution.Alias , locution.Text );
			}

			return locutions;
		}

		public void Dispose()
		{
			Locutions.Clear();
			Locutions = null;
		}

		public static void SaveFile( TMExerciseLocutions db, string configFilePath )
		{
			// Deleting first makes OpenOrCreate start from an empty file; otherwise a shorter
			// document would leave the tail of the old file behind.
			if (File.Exists(configFilePath))
				File.Delete(configFilePath);
				
			FileStream xmlConfigStream = new FileStream( configFilePath , FileMode.OpenOrCreate );

			XmlSerializer serializer = new XmlSerializer( typeof( TMExerciseLocutions ) );

			serializer.Serialize( xmlConfigStream , db );

			//flush memory and close file stream
			xmlConfigStream.Flush();
			xmlConfigStream.Close();
		}
		
		public static string ToXml( TMExerciseLocutions exerciseLocutions )
		{
			var serializer = new XmlSerializer( exerciseLocutions.GetType() );

			using ( var textWriter = new StringWriter() )
			{
				serializer.Serialize( textWriter , exerciseLocutions );
				return textWriter.ToString();
			}
		}
	}


	[Serializable]
	public class TMGoal
	{
		[XmlAttribute("alias")]
		public string Alias;

		/// <summary>
		/// XmlIgnore: Text is never written or read, only alias and repetitions are.
		/// </summary>
		[XmlIgnore]
		public string Text;

		[XmlAttribute( "repetitions" )]
		public int Repetitions { get; set; }

		/// <summary>
		/// XmlSerializer requires this parameterless constructor.
		/// </summary>
		public TMGoal()
		{

		}

		public TMGoal( string goalAlias , int goalRepetitions )
		{
			Alias = goalAlias;
			Repetitions = goalRepetitions;
		}
	}

	/**
	 * Abstracciï¿½n de un objeto del ejercicio
	 */
	[ Serializable ]
	public class TMObject
	{
		public TMObject()
		{

		}
	}
	
	[Serializable]
	public class TMResource
	{

		[ XmlAttribute( "id" ) ]
		public int Id { get; set; }

		[ XmlAttribute( "type" ) ]
		public int Type { get; set; }

		[ XmlAttribute( "path" ) ]
		public string Path { get; set; }

		[ XmlAttribute( "checksum" ) ]
		public string Checksum { get; set; }
		
		[ XmlAttribute( "startingitem" ) ]
		public bool StartingItem { get; set; }

		public TMResource()
		{

		}
	}

	[Serializable]
	public class TMScript
	{
		[ XmlAttribute( "method" ) ]
		public string MethodName { get; set; }

		[ XmlAttribute( "filename" ) ]
		public string FileName { get; set; }

		[ XmlAttribute( "folder" ) ]
		public string Folder { get; set; }

		/// <summary>
		/// Two scripts are equal when method, file name and folder all match with ordinal
		/// comparison, so List Contains and Remove match by value. A null other returns false.
		/// </summary>
		public override bool Equals( object other )
		{
			if ( !(other is TMScript) )
			{
				return false;
			}

			var script = other as TMScript;
			return script.MethodName == MethodName
				&& script.FileName == FileName
				&& script.Folder == Folder;
		}

		public TMScript()
		{
		}
	}

	/**
	 * Clase que encapsula los datos de los puntos de paso de la plantilla del ejercicio
	 */
	[ Serializable ]
	public class TMSpawnPoint
	{
		/// <summary>
		/// Scripts defaults to an empty list, so new or deserialized spawn points never start with
		/// null Scripts.
		/// </summary>
		[ XmlAttribute( "id" ) ]
		public int Id { get; set; }

		[ XmlAttribute( "name" ) ]
		public string Name { get; set; }

		[ XmlElement( "position" ) ]
		public Vector3 Position { get; set; }

		[ XmlElement( "angle" ) ]
		public Vector3 Angle { get; set; }

		[ XmlAttribute( "initialSpawnPoint" ) ]
		public bool InitialSpawnPoint { get; set; }

		[ XmlAttribute( "enabled" ) ]
		public bool Enabled { get; set; }

		[ XmlArray( "scripts" )]
		[ XmlArrayItem( "script" , typeof( TMScript ) )]
		public List<TMScript> Scripts { get; set; } = new List<TMScript>();
	}

	/**
	 * Clase que abstrae la sintaxis de una locuciï¿½n asociada con el ejercicio
	 */
	[ Serializable ]
	public class TMText
	{
		[ XmlAttribute( "alias" ) ]
		public string Alias { get; set; }

		[ XmlAttribute( "text" ) ]
		public string Text { get; set; }
	}

	/**
	 * Clse que abstrae la informaciï¿½n de un trigger de la plantilla del ejercicio
	 */
	[ Serializable ]
	public class TMTrigger
	{
		/// <summary>
		/// Like spawn points, Scripts starts as an empty list.
		/// </summary>
		[ XmlAttribute( "id" ) ]
		public int Id { get; set; }

		[ XmlAttribute( "name" ) ]
		public string Name { get; set; }

		[ XmlElement( "position" ) ]
		public Vector3 Position { get; set; }

		[ XmlElement( "angle" ) ]
		public Vector3 Angle { get; set; }

		[ XmlElement( "size" ) ]
		public Vector3 Size { get; set; }

		[ XmlAttribute( "enabled" ) ]
		public bool Enabled { get; set; }

		[ XmlAttribute( "haloType" ) ]
		public int HaloType { get; set; }

		[ XmlArray( "scripts" )]
		[ XmlArrayItem( "script" , typeof( TMScript ) )]
		public List< TMScript > Scripts { get; set; } = new List< TMScript >();
	}
}
