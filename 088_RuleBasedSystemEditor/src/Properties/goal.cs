using System;
using System.Runtime.Serialization;
using ConfigSuite;
using System.Collections.Generic;
using Kernel.Collections;
using RuleBasedSystemEditor.Objects;
using Kernel.Logic;
using RuleBasedSystemAdvancedEngine.Classes;
using System.ComponentModel;
using Kernel;
using RuleBasedSystemAdvancedEngine;

namespace RuleBasedSystemEditor.Properties {
/// <summary>
/// Represents a goal in the system.
/// </summary>
[DataContract( Name="Goal" , Namespace="RuleBasedSystemEditor.Properties" )]
public class  Goal  :  INotifyPropertyChanging
  , INotifyPropertyChanged
  , IDiagramItem 
{ 

  /// <summary>
  /// The Goal ID.
  /// </summary>
  [DataMember( Name="Id" ) ]
  private  System.Guid id;

  /// <summary>
  /// The name of the goal.
  /// </summary>
  [DataMember( Name="Name" )]
  private  string name;

  /// <summary>
  /// The purpose of the goal.
  /// </summary>
  [DataMember( Name="Purpose" )]
  private  string purpose;

  /// <summary>
  /// If to copy the instance when the goal is consumed.
  /// </summary>
  [DataMember( Name="SaveHistory" )]
  private  bool saveHistory;

  /// <summary>
  /// The item that connect to this goal.
  /// </summary>
  [DataMember( Name="ConnectionItem" ) ]
  private  string connectionItem;

  /// <summary>
  /// States if the goal is to be deleted after N days.
  /// </summary>
  [DataMember( Name="NeverDelete" ) ]
  private  bool neverDelete;

  /// <summary>
  /// The number of days before the goal is deleted.
  /// </summary>
  [DataMember( Name="DaysToKeep" ) ]
  private  int daysToKeep;

  /// <summary>
  /// If to continue once the goal was found.
  /// </summary>
  [DataMember( Name="ContinueWhenReached" ) ]
  private  bool continueWhenReached;

  /// <summary>
  /// If the result of the last assertion execution need to reset.
  /// </summary>
  [DataMember( Name="ResetAssertions" ) ]
  private  bool resetAssertions;

  /// <summary>
  /// The connections list.
  /// </summary>
  [DataMember( Name="ConnectorsTo" ) ]
  private  PHIObservableCollection<SvConnectorInfo> connectorsTo;

  private bool isSelected;
 /// <summary>
/// Last result of assertion, or execution.
/// </summary>
private  bool lastResult;

private Dictionary<string,List<object>> assertionVariables;

private bool alreadyExecuted;

private  List<AssertionParam> assertionsResult;

private List<AssertionParam> assertionParams;

public event PropertyChangedEventHandler PropertyChanged;

public event PropertyChangingEventHandler PropertyChanging;

 private bool disposed;

 private bool isDisposing;public  Goal() 
{ 
 // Each new goal gets a fresh Id and an empty connector list; deserialization does not run this
 // constructor.
 id= Guid.NewGuid   ( ) ;  connectorsTo = new PHIObservableCollection<SvConnectorInfo>( ) ;} 


  /// <summary>
  /// The Goal ID.
  /// </summary>
   public Guid Id 
  { 
 get {   return id; }
  set{   id= value; } 
  }

  /// <summary>
  /// The connections list.
  /// </summary>
   public PHIObservableCollection<SvConnectorInfo> ConnectorsTo 
  { 
 // The collection is recreated lazily when null, for example after Dispose set it to null or when
 // deserialization skipped the constructor.
 get {    if( connectorsTo== null )  connectorsTo = new PHIObservableCollection<SvConnectorInfo>( ) ;  return connectorsTo; }
  set{   connectorsTo= value; } 
  }

   /// <summary>
   /// Indicate if the diagram item is selected.
   /// </summary>
   public bool  IsSelected 
  { 
  get{ return isSelected;}
  		set
		{
			isSelected  = value;
		}

  }

   /// <summary>
   /// Last result of assertion, or execution.
   /// </summary>
   public bool  LastResult 
  { 
  get{ return lastResult;}
  		set
		{
			// Setting the same value raises no event.
			if( lastResult == value)
			return;
			lastResult  = value;
			// LastResult raises only the changed event, with no changing event before it.
			SetChanged("LastResult");			
		}

  }

   /// <summary>
   /// Determine if already executed.
   /// </summary>
   public bool  AlreadyExecuted 
  { 
  get{ return alreadyExecuted;}
  		set
		{
			// Unlike the other setters, this one raises no events at all.
			if(  alreadyExecuted == value)
			return;
			alreadyExecuted  = value;
		}

  }

   /// <summary>
   /// Get/Set the assertion variables.
   /// </summary>
   public Dictionary<string,List<object>>  AssertionVariables 
  { 
  get{ return assertionVariables;}
  		set
		{
			assertionVariables  = value;
		}

  }

   /// <summary>
   /// The result of the assertion.
   /// </summary>
   public List<AssertionParam>  AssertionsResult 
  { 
 get 
 { 
 // The list is created on first access, so callers always get a non-null list that belongs to this
 // goal.
 if ( assertionsResult == null )  assertionsResult = new List<AssertionParam> ( ) ; 
 return assertionsResult ; 
  } 
 
  }

   /// <summary>
   /// The parameters of the assertions.
   /// </summary>
   public List<AssertionParam>  AssertionParams 
  { 
 get 
 { 
 // The list is created on first access, so callers always get a non-null list that belongs to this
 // goal.
 if ( assertionParams == null )  assertionParams = new List<AssertionParam> ( ) ; 
 return assertionParams ; 
  } 
 
  }

   /// <summary>
   /// Execute the assertions expressions.
   /// </summary>
   public void  ExecuteAssertionsExpressions(  Object  oParam  )
  { 
  }

   /// <summary>
   /// Return the item type.
   /// </summary>
   public string ItemType   
  { 
  get{ return "Goal";}
  }

   /// <summary>
   /// Get the block label.
   /// </summary>
   public string  GetBlockLabel(  )
  { 
  // The label is the raw name and may be null.
  return name;
  }

  /// <summary>
  /// The name of the goal.
  /// </summary>
   public  string  Name 
  { 
   get { return name; }
   set
   {
    if(  name == value )
     return;

    // The changing event always carries "Goal" rather than the property name, while the changed
    // event below carries "Name".
    SetChanging("Goal");    
    name  = value;

    SetChanged("Name");

   }

  }

  /// <summary>
  /// The purpose of the goal.
  /// </summary>
   public  string  Purpose 
  { 
   get { return purpose; }
   set
   {
    if(  purpose == value )
     return;

    SetChanging("Goal");    
    purpose  = value;

    SetChanged("Purpose");

   }

  }

  /// <summary>
  /// If to copy the instance when the goal is consumed.
  /// </summary>
   public  bool  SaveHistory 
  { 
   get { return saveHistory; }
   set
   {
    if(  saveHistory == value )
     return;

    SetChanging("Goal");    
    saveHistory  = value;

    SetChanged("SaveHistory");

   }

  }

  /// <summary>
  /// The item that connect to this goal.
  /// </summary>
   public  string  ConnectionItem 
  { 
   get { return connectionItem; }
   set
   {
    if(  connectionItem == value )
     return;

    SetChanging("Goal");    
    connectionItem  = value;

    SetChanged("ConnectionItem");

   }

  }

  /// <summary>
  /// States if the goal is to be deleted after N days.
  /// </summary>
   public  bool  NeverDelete 
  { 
   get { return neverDelete; }
   set
   {
    if(  neverDelete == value )
     return;

    SetChanging("Goal");    
    neverDelete  = value;

    SetChanged("NeverDelete");

   }

  }

  /// <summary>
  /// The number of days before the goal is deleted.
  /// </summary>
   public  int  DaysToKeep 
  { 
   get { return daysToKeep; }
   set
   {
    if(  daysToKeep == value )
     return;

    SetChanging("Goal");    
    daysToKeep  = value;

    SetChanged("DaysToKeep");

   }

  }

  /// <summary>
  /// If to continue once the goal was found.
  /// </summary>
   public  bool  ContinueWhenReached 
  { 
   get { return continueWhenReached; }
   set
   {
    if(  continueWhenReached == value )
     return;

    SetChanging("Goal");    
    continueWhenReached  = value;

    SetChanged("ContinueWhenReached");

   }

  }

  /// <summary>
  /// If the result of the last assertion execution need to reset.
  /// </summary>
   public  bool  ResetAssertions 
  { 
   get { return resetAssertions; }
   set
   {
    if(  resetAssertions == value )
     return;

    SetChanging("Goal");    
    resetAssertions  = value;

    SetChanged("ResetAssertions");

   }

  }

  /// <summary>
  /// Copy a goal.
  /// </summary>
  public  void  Copy(  Goal  goal  )
  { 
   // A null source leaves this goal unchanged.
   if ( goal == null )
    return;

   // The ConnectorsTo getter never returns null, so this branch does not run.
   if ( ConnectorsTo == null )
   {
     ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>( ) ;
   }
   
   // Existing connectors are discarded first, so after the copy the list holds only clones of the
   // source's connectors.
   if( ConnectorsTo.Count > 0 )
   {
    ConnectorsTo.Clear( ) ;
   }

   // Each assignment goes through its setter, so every field that differs raises a changing and a
   // changed event; equal values raise nothing.
   Name  = goal.Name;
   Purpose = goal.Purpose;
   SaveHistory = goal.SaveHistory;
   ConnectionItem = goal.ConnectionItem;
   NeverDelete = goal.NeverDelete;
   DaysToKeep = goal.DaysToKeep;
   ContinueWhenReached = goal.ContinueWhenReached;
   ResetAssertions = goal.ResetAssertions;
   
   // Connectors are cloned one by one, so this goal never shares connector objects with the source
   // goal.
   foreach( SvConnectorInfo connector in goal.ConnectorsTo )
   {
    ConnectorsTo.Add( connector.Clone());
   };
  }

  /// <summary>
  /// Execute the clone operation.
  /// </summary>
  public  Goal   Clone(    )
  { 
   Goal retValue= null ;
   
   // The clone keeps the same Id, so the copy and the original cannot be told apart by Id.
   retValue = new Goal
   {
    Id = Id,
    Name  = name,
    Purpose = purpose,
    SaveHistory = saveHistory,
    ConnectionItem = connectionItem,
    NeverDelete = neverDelete,
    DaysToKeep = daysToKeep,
    ContinueWhenReached = continueWhenReached,
    ResetAssertions = resetAssertions,
    ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>( )
   };
   
   // Cloning each connector keeps the two goals' connector lists independent.
   foreach( SvConnectorInfo connector in ConnectorsTo )
   {
    retValue.ConnectorsTo.Add( connector.Clone( ) ) ;
   };
   
   return retValue;
  }

 protected void SetChanged(string prop)
 {
  if(PropertyChanged != null)
  	PropertyChanged(this,
   new PropertyChangedEventArgs(prop));
 }




 public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
 {
  // While the application is being validated, no handler is attached and registration is silently
  // ignored.
  if(LogicalCompiler.ValidatingApplication)
   return;
  if(PropertyChanged != null)
	{
   // Drops any handler with the same method and target before adding, so registering the same method twice
   // leaves one subscription instead of two.
   this.UnregisterOnPropertyChanged(handler);
	}
  PropertyChanged+= handler;
 }
 
 public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
 {
  if(PropertyChanged!= null)
   {
    // Scans a snapshot of the invocation list, so removing entries inside the loop does not
    // disturb the iteration.
    Delegate[] itemsValue = PropertyChanged.GetInvocationList();
    for (int counter = 0; counter < itemsValue.Length; counter++)
    {
     Delegate functionToApply = itemsValue[counter];
     // Matches on both the target method and the instance, so handlers for the same method on
     // other objects are kept.
     if (functionToApply.Method == handler.Method && functionToApply.Target == handler.Target)
     {
      PropertyChanged -= (PropertyChangedEventHandler) functionToApply;
     }
    }
   }
 }




 /// <summary>
 /// Nothing is raised when there are no subscribers.
 /// </summary>
 protected void SetChanging(string name)
 {
  if(PropertyChanging !=null)
  	PropertyChanging(this, new PropertyChangingEventArgs(name) );
 }


 /// <summary>
 /// Passes the collection change arguments on as the changing event's arguments.
 /// </summary>
 protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
 {
  if(PropertyChanging !=null)
  	PropertyChanging(this, args );
 }

 public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
 {   
  // While the application is being validated, no handler is attached and registration is silently
  // ignored.
  if(LogicalCompiler.ValidatingApplication)
   return;
  if(PropertyChanging != null)
  {
   // Drops any handler with the same method and target before adding, so repeated registration yields one
   // subscription.
   this.UnregisterOnPropertyChanging(handler);
  }
  PropertyChanging+= handler;
 }
 
 public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
 {
  if(PropertyChanging!= null)
   {
    Delegate[] itemsValue = PropertyChanging.GetInvocationList();
    for (int counter = 0; counter < itemsValue.Length; counter++)
    {
     Delegate functionToApply = itemsValue[counter];
     // Matches on both the target method and the instance, so handlers for the same method on
     // other objects are kept.
     if (functionToApply.Method == handler.Method && functionToApply.Target == handler.Target)
     {
      PropertyChanging-= (PropertyChangingEventHandler)functionToApply;
     }
    }
   }
 }

 /// <summary>
 /// A second call returns at once; only disposing true clears the connectors and text fields, while
 /// the other fields stay as they are.
 /// </summary>
 public void Dispose(bool disposing)
 {
  if(disposed)

   return;


  if(disposing)
  {
   if(connectorsTo != null)
   {
    connectorsTo.Clear();
    // Any later read of ConnectorsTo builds a new empty collection.
    connectorsTo = null;
   }
   name  = null;
   purpose = null;
   connectionItem = null;
  }
  
  disposed = true;
  
  if(isDisposing)
   {
    isDisposing = false;
   }
 }
}
}
