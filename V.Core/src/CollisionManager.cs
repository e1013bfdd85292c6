namespace V.Core
{
   using System;
   using System.Collections;
   using System.ComponentModel;
   using System.Drawing;
   using System.Diagnostics;
   using FloatPoint=System.Drawing.PointF;
   using Lang;
   using Utils;
   using UndoRedo;
   using System.Xml.Serialization;


/// <summary>
/// Gestione delle collisioni
/// </summary>
public class CollisionManager : IDisposable
{
	/// <summary>
	/// Document assicurato per l'undo/redo e il ChangePhysics.
	/// </summary>
	protected Document m_document = null;
	/// <summary>
	/// Collisione selezionata in edit
	/// </summary>
	protected DrawCollision m_selectedCollision = null;
	/// <summary>
	/// Insieme delle collisioni
	/// </summary>
	protected Hashtable m_dynaObjectPairs = new Hashtable(); // ulong Hash(key1, key2) => CollisionPair
	

	//Parametri di default delle collisioni (di Document)
	protected double m_defaultContactK = 0.1;						//Default value
	protected double m_defaultContactFriction = 1;					//Default value
	protected double m_detectTime = 0.03;							//Default value


	public CollisionManager()
	{}
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="document">Document assicurato per undo/redo e agg visual.</param>
	public CollisionManager(Document document)
	{
		if (document == null) throw new ArgumentNullException("document", "document argument in CollisionManager constructor is null");
		this.document = document;
	}
	/// <summary>
	/// Destructor.
	/// </summary>
	~CollisionManager()
	{
	    Trace.WriteLine(this.GetType(), "destruct");
	}
	public void Dispose()
	{
		m_selectedCollision = null;
		m_defaultContactK = 0.1;
		m_defaultContactFriction = 1;
		m_detectTime = 0.03;
		ArrayList collisionsPairList = new ArrayList(m_dynaObjectPairs.Values);
		foreach (CollisionPair collPairer in collisionsPairList) collPairer.Dispose();
		m_dynaObjectPairs.Clear();
	}

	/// <summary>
	/// Shared document.
	/// </summary>
	[Browsable(false)]
	[XmlIgnore]
	public Document document
	{get {return m_document;} set
	{
		if (m_document == value) return;	
		if (m_document != null)
		{
			m_document.PreChangeHitKey -= new EventHandler(_document_ChangeHitKey);	
			m_document.PostChangeHitKey -= new EventHandler(_document_ChangeHitKey);
			m_document.PreChangeTimeParams -= new ValueEventArgs.ValueEventHandler(_document_PreChangeTimeParams);
			m_document.PostChangeTimeParams -= new EventHandler(_document_PostChangeTimeParams);
		}
		m_document = value;
		if (m_document!=null)
		{
			m_document.PreChangeHitKey += new EventHandler(_document_ChangeHitKey);
			m_document.PostChangeHitKey += new EventHandler(_document_ChangeHitKey);
			m_document.PreChangeTimeParams += new ValueEventArgs.ValueEventHandler(_document_PreChangeTimeParams);
			m_document.PostChangeTimeParams += new EventHandler(_document_PostChangeTimeParams);
		}
	}}

	/// <summary>
	/// Collection of collisions pair.
	/// </summary>
	[XmlIgnore]
	[Browsable(false)]
	public Hashtable dynaObjectPairs
	{get {return m_dynaObjectPairs;}}

	/// <summary>
	/// Restituisce il coefficiente di contatto di default.
	/// </summary>
	[Browsable(false)]
	[XmlIgnore]
	public double defaultContactK
	{get{return m_defaultContactK;} set
	{
		// The value is clamped to -0.99..1.00 before the comparison, so an out-of-range value
		// equal to the current clamped value is a no-op.
		double defaultContactK = VMath.Interval(value, -0.99, 1.00);
		if (m_defaultContactK == defaultContactK) return;
		// Order matters: the manual collisions and the old settings go into the undo history
		// before the field changes. Then physics is recomputed from key 0.
		document.OnPreChange();
		HoldCollisions();
		if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Settings(this));
		m_defaultContactK = defaultContactK;
		document.OnPostChange();
		document.validKeyTo = 0;
		document.UpdatePhysics();
	}}
	/// <summary>
	/// Restituisce il valore di friction di default.
	/// </summary>
	[Browsable(false)]
	[XmlIgnore]
	public double defaultContactFriction
	{get{return m_defaultContactFriction;} set
	{
		double defaultContactFriction = VMath.Interval(value, 0.01, 2);
		if (m_defaultContactFriction == defaultContactFriction) return;
		document.OnPreChange();
		HoldCollisions();
		if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Settings(this));
		m_defaultContactFriction = defaultContactFriction;
		document.OnPostChange();
		document.validKeyTo = 0;
		document.UpdatePhysics();
	}}
	/// <summary>
	/// Restituisce il valore di precisione.
	/// </summary>
	[Browsable(false)]
	[XmlIgnore]
	public double detectTime
	{get{return m_detectTime;} set
	{
		// The value is clamped to 0..0.06. At 0, ApplyCollisions skips the repeat filtering.
		double detectTime = VMath.Interval(value, 0, 0.06);
		if (m_detectTime == detectTime) return;
		document.OnPreChange();
		HoldCollisions();
		if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Settings(this));
		m_detectTime = detectTime;
		document.OnPostChange();
		document.validKeyTo = 0;
		document.UpdatePhysics();
	}}

	/// <summary>
	/// Collisione selezionata in edit.
	/// </summary>
	[XmlIgnore]
	[Browsable(false)]
	public DrawCollision selectedCollision
	{get{
		return m_selectedCollision;
	}set{
		if (m_selectedCollision == value) return;
		if (Hold.holdGlobal.holding) Hold.holdGlobal.Put(new Restore_Selected(this));
		// Every collision is deselected, not only the previous one, so at most one collision stays
		// flagged as selected.
		foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
			foreach(DrawCollision drawCollision in collPairer.collisions)
				drawCollision.selected = false;
		m_selectedCollision = value;
		if (m_selectedCollision != null) m_selectedCollision.selected = true;
	}}
	/// <summary>
	/// Chiave della collisione in cui è definito.
	/// Equivalente a selectedCollision.key
	/// </summary>
	[XmlIgnore]
	[Browsable(false)]
	public int selectedKey
	{get{
		if (selectedCollision == null) return -1;
		return selectedCollision.key;
	}}
	/// <summary>
	/// Richiama la validazione degli oggetti a partire da key+1.
	/// </summary>
	[XmlIgnore]
	[Browsable(false)]
	public int validKeyTo
	{set{
		foreach (CollisionPair collPair in m_dynaObjectPairs.Values)
		{
			// Every collision from the value onwards is reset to None, including the key itself;
			// pairs shorter than the value are left alone.
			if (collPair.collisions.Count <= value) continue;
			for (int key = value; key < collPair.collisions.Count; key++)
				((DrawCollision)collPair.collisions[key]).collisionState = CollisionState.None;
		}
	}}
	/// <summary>
	/// Lista delle collisioni manuali ordinate per key.
	/// </summary>
	[XmlIgnore]
	[Browsable(false)]
	public ArrayList manualCollisions
	{get{
		ArrayList manualCollisions = new ArrayList();
		try
		{
			foreach(CollisionPair collPair in m_dynaObjectPairs.Values)
				foreach(DrawCollision collision in collPair.collisions)
					if ((collision.collisionState & CollisionState.ActiveManual) == CollisionState.ActiveManual)
						manualCollisions.Add(collision);
			manualCollisions.Sort(new CollisionKeyIDComparer());
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
		return manualCollisions;
	}}
	/// <summary>
	/// Lista delle collisioni attive ordinate per key.
	/// </summary>
	[XmlIgnore]
	[Browsable(false)]
	public ArrayList activeCollisions
	{get{
		ArrayList activeCollisions = new ArrayList();
		try
		{
			foreach(CollisionPair collPair in m_dynaObjectPairs.Values)
				foreach(DrawCollision collision in collPair.collisions)
					if ((collision.collisionState & CollisionState.Active) == CollisionState.Active)
						activeCollisions.Add(collision);
			activeCollisions.Sort(new CollisionKeyIDComparer());
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
		return activeCollisions;
	}}

	/// <summary>
	/// Restituisce la coppia di collisioni tra first e second.
	/// </summary>
	/// <param name="first">Primo oggetto.</param>
	/// <param name="second">Secondo oggetto.</param>
	/// <returns>Coppia di collisioni.</returns>
	protected CollisionPair collisionsPair(DrawDynaObject first, DrawDynaObject second)
	{
		// The pair is created on first access, so lookups always add an entry for any pair of
		// objects asked about.
		ulong hashKeys = CollisionPair.Hash(first, second);
		if (!m_dynaObjectPairs.Contains(hashKeys)) m_dynaObjectPairs[hashKeys] = new CollisionPair(this, first, second);
		return (CollisionPair)m_dynaObjectPairs[hashKeys];
	}
	/// <summary>
	/// Aggiorna l'accesso diretto di geometrySnapshot.collisionKeys per key.
	/// </summary>
	/// <param name="collisionPair">collisionPair da aggiornare.</param>
	/// <param name="key">Chiave in cui modificare la collisione.</param>
	/// <returns>Collisione da aggiornare.</returns>
	protected DrawCollision collisionKey(CollisionPair collisionPair, int key)
	{
		try
		{
			if (key > -1)
			{
				while (collisionPair.collisions.Count <= key) collisionPair.collisions.Add(new DrawCollision(this, collisionPair.first, collisionPair.second, key));
				return (DrawCollision)collisionPair.collisions[key];
			}
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
		return new DrawCollision(this, collisionPair.first, collisionPair.second, key);
	}
	/// <summary>
	/// Aggiorna l'accesso diretto di geometrySnapshot.collisionKeys per key.
	/// </summary>
	/// <param name="first">Primo oggetto.</param>
	/// <param name="second">Secondo oggetto.</param>
	/// <param name="key">Chiave in cui modificare la collisione.</param>
	/// <returns>Collisione da aggiornare.</returns>
	public DrawCollision collisionKey(DrawDynaObject first, DrawDynaObject second, int key)
	{
		return collisionKey(collisionsPair(first, second), key);
	}

	/// <summary>
	/// Invalida le collisioni attive di dynaObject dopo key come CollisionState.None;
	/// ogni invalidazione richiama la validazione ricorsiva precedente della dinamica.
	/// </summary>
	/// <param name="dynaObject">Oggetto dinamico da validare.</param>
	/// <param name="key">Chiave da validare.</param>
	public void ValidateNearestCollisions(DrawDynaObject dynaObject, int key)
	{
		try
		{
			foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
				if (collPairer.Collide(dynaObject) != null)
				{
					int minKey = -1;
					// Only collisions after key are reset. The object is then asked to revalidate
					// from the key before the first one reset.
					if (collPairer.collisions.Count > key)
						for (int pairKey = key + 1; pairKey < collPairer.collisions.Count; pairKey++)
						{
							DrawCollision collision = (DrawCollision)collPairer.collisions[pairKey];
							if ((collision.collisionState & CollisionState.Active) != 0)
							{
								collision.collisionState = CollisionState.None;
								if (minKey < 0) minKey = pairKey;
							}
						}
					if (minKey > -1) collPairer.Collide(dynaObject).validKeyToRecursive = minKey - 1;
				}
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
	}
	/// <summary>
	/// Restituisce la key più prossima, cadente nel range, da cui aggiungere oggetti dinamici.
	/// </summary>
	/// <param name="dynaObject">Oggetto che si vorrebbe attivare.</param>
	/// <param name="key">Chiave da cui cercare.</param>
	/// <returns>Retituisce la key, minore di key, valida come partenza del calcolo dinamico.</returns>
	public int ValidPhysicsKey(DrawDynaObject dynaObject, int key)
	{
		try
		{
			int validPhysicsKey;
			// The search looks back at most 10 keys, from key down to key-9, and never below 0.
			// With no active collision, it returns key-1, floored at 0.
			for (validPhysicsKey = key; validPhysicsKey > Math.Max(key - 10, -1); validPhysicsKey--)
				foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
					if (collPairer.Collide(dynaObject) != null && validPhysicsKey < collPairer.collisions.Count && 
						(((DrawCollision)collPairer.collisions[validPhysicsKey]).collisionState & CollisionState.Active) != 0)
						return Math.Max(validPhysicsKey, 0);
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
		return Math.Max(key - 1, 0);
	}
	/// <summary>
	/// Restituisce se collide a key.
	/// </summary>
	/// <param name="dynaObject">Oggetto da verificare.</param>
	/// <param name="key">Chiave in cui verificare.</param>
	/// <returns>Restituisce true se dynaObject ha una collisione in key.</returns>
	public bool HasCollision(DrawDynaObject dynaObject, int key, bool bSelected)
	{
		try
		{
			// With bSelected set and nothing selected, the answer is false without searching.
			if (bSelected && selectedCollision==null) return false;
			foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
				if (collPairer.Collide(dynaObject) != null &&
					(collisionKey(collPairer, key).collisionState & CollisionState.Active) != 0)
						return true;
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
		return false;
	}
	/// <summary>
	/// Salva nello storico le collisioni manuali.
	/// </summary>
	public void HoldCollisions()
	{
		try
		{
		    if (Hold.holdGlobal.holding)
		    {
		    	ArrayList manualCollisions = this.manualCollisions;
		    	// The list is sorted by key and then reversed, so the entries are put into the
		    	// history from the highest key down.
		    	manualCollisions.Reverse();
		    	foreach(DrawCollision manualCollision in manualCollisions)
		    		Hold.holdGlobal.Put(new DrawCollision.Restore_Collision(manualCollision));
		    }
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
	}
	/// <summary>
	/// Applica le collisioni nella key.
	/// </summary>
    /// <param name="eventualCollisions">Oggetti precedentemente collisi.</param>
	/// <param name="key">Chiave.</param>
	public void ApplyCollisions(Hashtable eventualCollisions, int key, bool bOptimize)
	{
		try
		{
			IList dynaObjectList = document.dynaObjects.list;
			// Considerazione eventuale collisioni precedenti
			Hashtable newEventualCollisions = new Hashtable();
			// Every unordered pair of dynamic objects is tested once: i < j, so there are n(n-1)/2
			// tests and none when there are fewer than two objects.
			for (int i = 0; i < dynaObjectList.Count-1; i++)
				for (int j = i + 1; j < dynaObjectList.Count; j++)
				{
					DrawCollision detectedCollision = ((DrawDynaObject)dynaObjectList[i]).DetectCollision(
						(DrawDynaObject)dynaObjectList[j],
						key,
						bOptimize);
					if (detectedCollision != null) newEventualCollisions.Add(detectedCollision.Hash(), detectedCollision);
				}
			// With detectTime 0 every detected contact is applied, and the caller's table is left
			// untouched.
			if (detectTime > 0)
			{
				//Tolgo collisioni precedenti cessate
                foreach(ulong idObjInfo in new ArrayList(eventualCollisions.Keys))
                    if (!newEventualCollisions.Contains(idObjInfo))
                        eventualCollisions.Remove(idObjInfo);
                //Modifico collisioni precedenti
                foreach(ulong idObjInfo in new ArrayList(newEventualCollisions.Keys))
        	    {
        	        DrawCollision detectedCollision = (DrawCollision)newEventualCollisions[idObjInfo];
        	    	DrawCollision eventualCollision = (DrawCollision)(eventualCollisions.Contains(idObjInfo) ? eventualCollisions[idObjInfo] : null);
        	        double offsetTime = document.GetTimeFromKey(detectedCollision.key, 0);
                    if (eventualCollision != null)
                    {
                    	// A repeat of the same pair inside detectTime seconds of the kept contact
                    	// is dropped, so one contact is not applied again on every step while the
                    	// bodies touch.
                    	if (offsetTime - eventualCollision.t < detectTime)
                    	{
            	            newEventualCollisions.Remove(idObjInfo);
                            continue;
                    	}
                    	else
                    	{
            	            eventualCollisions.Remove(idObjInfo);
    	                    eventualCollisions.Add(idObjInfo, detectedCollision);
            	            // The kept contact is replaced and the new one's offset is the
            	            // remainder of detectTime over delta_t plus the old offset, clamped to
            	            // 0..1. With detectTime 0.03 and delta_t 0.02 that is 1 - 0.5 + old
            	            // offset.
            	            detectedCollision.offsetToPrevKey = VMath.Interval(1.0 - (detectTime % document.delta_t) / document.delta_t 
        		            	+ eventualCollision.offsetToPrevKey, 0, 1);
                    	}
                    }
                    else
                    {
                    	// For a pair with no kept contact, a detection younger than detectTime is
                    	// not applied now, but it is still stored below so the next step can
                    	// compare against it.
                    	if (offsetTime - detectedCollision.t < detectTime)
                    	{
            	            newEventualCollisions.Remove(idObjInfo);
                    	}
                    	else
                    	{
                    		// The offset is moved back by detectTime in units of delta_t and
                    		// clamped to 0..1. With detectTime 0.03, delta_t 0.02 and offset 0.8,
                    		// that is 0.8 - 1.5, clamped to 0.
                    		detectedCollision.offsetToPrevKey = VMath.Interval(
                    			detectedCollision.offsetToPrevKey - detectTime / document.delta_t, 0, 1);
                    	}
            	        eventualCollisions.Add(idObjInfo, detectedCollision);
                    }
	            }
	        }
			// Contacts are applied in key order, then by higher offsetToPrevKey, then by higher
			// Hash, so the order does not depend on Hashtable iteration.
			ArrayList useableCollisions = new ArrayList(newEventualCollisions.Values);
			useableCollisions.Sort(new CollisionKeyIDComparer());	
			foreach(DrawCollision useableCollision in useableCollisions)
			{
				// The current defaults are copied onto each contact just before it is applied, so
				// a change of defaults only affects contacts computed after it.
				useableCollision.collisionParams.k = defaultContactK;
				useableCollision.collisionParams.friction = defaultContactFriction;
				useableCollision.first.ApplyCollision(useableCollision);
			}
		}
		catch (Exception e)
		{Console.Error.WriteLine(e);}
	}
	/// <summary>
	/// Restituisce la key in cui cadenza un punto la key più prossima. -1 se non la trova.
	/// </summary>
	/// <param name="pt">Punto da confrontare.</param>
	/// <param name="currentKey">Chiave corrente. La chiave di ritorno dovrebbe essere molto prossima a questa. Usata per ottimizzare la ricerca.</param>
	/// <param name="nearestObject">Oggetto più prossimo eventualmente cliccabile.</param>
	/// <param name="bExceptSelected">True se la collisione selezionata verrebe ignorata dalla ricerca.</param>
	public int NearestKey(FloatPoint pt, int currentKey, out DrawObject nearestObject, bool bExceptSelected)
	{
		int indexKey = -1;
		double distMax = Theme.themeGlobal.contactPlaneSize / 6.0;
		// Screen coordinates are scaled by 1/100 and Y is flipped to match the space of
		// impulseOrigin.
		vector2 origin = new vector2(pt.X / 100, -pt.Y / 100);
		nearestObject = null;
		// A click within a third of contactPlaneSize of the selected contact wins over all others.
		// Other contacts must be within a sixth of it.
		if (!bExceptSelected && selectedCollision != null && (selectedCollision.impulseOrigin - origin).r < Theme.themeGlobal.contactPlaneSize / 3.0)
		{
			nearestObject = selectedCollision;
			return selectedCollision.key;
		}
		foreach (CollisionPair collPair in m_dynaObjectPairs.Values)
			for (int key = 0; key < collPair.collisions.Count; key++)
			{
            	DrawCollision collision = (DrawCollision)collPair.collisions[key];
            	double dist = (collision.impulseOrigin - origin).r;
            	if (bExceptSelected && collision == selectedCollision) continue;
            	if ((collision.collisionState & CollisionState.Active) == 0) continue;
         		if (dist >= distMax) continue;
         		distMax = dist;
         		indexKey = key;
         		nearestObject = collision;
			}
       	return indexKey;
	}
	/// <summary>
	/// Restituisce la key in cui cadenza un punto la key più prossima. -1 se non la trova.
	/// </summary>
	/// <param name="pt">Punto da confrontare.</param>
	/// <param name="currentKey">Chiave corrente. La chiave di ritorno dovrebbe essere molto prossima a questa. Usata per ottimizzare la ricerca.</param>
	/// <param name="bExceptSelected">True se la collisione selezionata verrebe ignorata dalla ricerca.</param>
	public int NearestKey(FloatPoint pt, int currentKey, bool bExceptSelected)
	{
		DrawObject nearestObject = null;
		return NearestKey(pt, currentKey, out nearestObject, bExceptSelected);
	}
	/// <summary>
	/// Disegna le collisioni nella key.
	/// </summary>
	/// <param name="renderer">Renderer su cui disegnare.</param>
	public void Draw(IRenderer renderer, DrawingStyle drawingStyle, int key)
	{
		foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
			collisionKey(collPairer, key).Draw(renderer, drawingStyle);
	}
	/// <summary>
	/// Disegna le collisioni.
	/// </summary>
	/// <param name="renderer">Renderer su cui disegnare.</param>
	public void Draw(IRenderer renderer, DrawingStyle drawingStyle)
	{
		// A collision can be drawn twice when both the inactive and active styles are requested.
		if ((drawingStyle & DrawingStyle.InactiveObject) != 0 && Theme.themeGlobal.inactiveContactIntensity > 0)
			foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
				foreach(DrawCollision drawCollision in collPairer.collisions)
					drawCollision.Draw(renderer, drawingStyle);
		if (document.drawContact && (drawingStyle & DrawingStyle.ActiveObject) != 0)
			foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
				foreach(DrawCollision drawCollision in collPairer.collisions)
					drawCollision.Draw(renderer, drawingStyle);
		if ((drawingStyle & DrawingStyle.Selection) != 0)
		{
			if (selectedCollision != null) selectedCollision.Draw(renderer, drawingStyle);
		}
	}
	//------------------------- EVENTI -------------------------
	/// <summary>
	/// Evento richiamato prima o dopo di cambiare lo stato di simulazione.
	/// </summary>
	/// <param name="sender">CollisionManager.</param>
	/// <param name="e">Argomento dell'evento.</param>
	protected void _document_ChangeHitKey(object sender, EventArgs e)
	{
		// hitKey -1 means there is no hit key, so nothing is invalidated.
		if (document.hitKey > -1)
			foreach (CollisionPair collisionPair in m_dynaObjectPairs.Values)
			    collisionKey(collisionPair, document.hitKey).Invalidate();
	}
	/// <summary>
	/// Evento richiamato prima di cambaire i parametri temporali.
	/// </summary>
	/// <param name="sender">CollisionManager.</param>
	/// <param name="e">Argomento dell'evento.</param>
	protected void _document_PreChangeTimeParams(object sender, ValueEventArgs e)
	{
		try
		{
			// A selection at or after the first changing key is cleared before the keys shift, so
			// it cannot point at a removed key.
			if (selectedCollision != null && selectedKey >= e.intValue) selectedCollision = null;
		}
		catch (Exception exc)
		{Console.Error.WriteLine(exc);}
	}
	
	/// <summary>
	/// Evento richiamato dopo una modifica dei parametri temporali.
	/// </summary>
	/// <param name="sender">CollisionManager.</param>
	/// <param name="e">Argomento dell'evento.</param>
	protected void _document_PostChangeTimeParams(object sender, EventArgs e)
	{
		try
		{
			foreach(CollisionPair collPairer in m_dynaObjectPairs.Values)
				if (collPairer.collisions.Count > document.numKeys)
			        collPairer.collisions.RemoveRange(document.numKeys, collPairer.collisions.Count - document.numKeys);
		}
		catch (Exception e1)
		{Console.Error.WriteLine(e1);}
	}
	
#region Undo/Redo
	/// <summary>
	/// Salvataggio di CollisionManager per undo/redo.
	/// </summary>
	public class Restore_Selected : IRestore
	{
		//--------------------- Fields ---------------------
		private CollisionManager m_collisionManager;
		private DrawDynaObject m_first = null;
		private DrawDynaObject m_second = null;
		private int m_key = -1;
		//------------------- Constructors -------------------
		public Restore_Selected(CollisionManager collisionManager)
		{
            m_collisionManager = collisionManager;
            if (m_collisionManager.selectedCollision != null)
			{
			    m_first = collisionManager.selectedCollision.first;
			    m_second = collisionManager.selectedCollision.second;
			    m_key = collisionManager.selectedCollision.key;
			}
		}
		public void Dispose()
		{
			m_collisionManager = null;
			m_first = null;
			m_second = null;
		}
		//------------------- Properties -------------------
		/// <summary>
		/// Descrizione dell'operazione: select.
		/// </summary>
		public string description {get{return Language.languageGlobal.GetExpresion("select", "select");}}
		//------------------- Operations -------------------
		/// <summary>
		/// Ripristina lo stato precedente.
		/// </summary>
		/// <param name="bUndo">True se undo.</param>
		public void Restore(bool bUndo)
		{
			DrawCollision collision = m_collisionManager.selectedCollision;
			// Restore is a swap: the current selection is stored, so the same object undoes and
			// redoes.
			m_collisionManager.selectedCollision = m_key > -1 ?
				m_collisionManager.collisionKey(m_first, m_second, m_key):
				null;
			m_first = collision != null ? collision.first : null;
			m_second = collision != null ? collision.second : null;
			m_key = collision != null ? collision.key : -1;
		}
	}
	/// <summary>
	/// Salvataggio parametri predefiniti collisioni di CollisionManager per undo/redo.
	/// </summary>
	public class Restore_Settings : IRestore
	{
		//--------------------- Fields ---------------------
		private CollisionManager m_collisionManager;
		private double m_defaultContactK = 0.1;
		private double m_defaultContactFriction = 1;
		private double m_detectTime = 0.03;
		//------------------- Constructors -------------------
		public Restore_Settings(CollisionManager collisionManager)
		{
			m_collisionManager = collisionManager;
			m_defaultContactK = m_collisionManager.defaultContactK;
			m_defaultContactFriction = m_collisionManager.defaultContactFriction;
			m_detectTime = m_collisionManager.detectTime;
		}
		public void Dispose() {m_collisionManager = null;}
		//------------------- Properties -------------------
		/// <summary>
		/// Descrizione dell'operazione: set params.
		/// </summary>
		public string description {get{return Language.languageGlobal.GetExpresion("setparams", "set params");}}
		//------------------- Operations -------------------
		/// <summary>
		/// Ripristina lo stato precedente.
		/// </summary>
		/// <param name="bUndo">True se undo.</param>
		public void Restore(bool bUndo)
		{
			double temp;
			// Each value is swapped through its public setter, so it is clamped again and physics
			// is recomputed on each change.
			temp = m_collisionManager.defaultContactK;
			m_collisionManager.defaultContactK = m_defaultContactK;
			m_defaultContactK = temp;
			temp = m_collisionManager.defaultContactFriction;
			m_collisionManager.defaultContactFriction = m_defaultContactFriction;
			m_defaultContactFriction = temp;
			temp = m_collisionManager.detectTime;
			m_collisionManager.detectTime = m_detectTime;
			m_detectTime = temp;
		}
	}
#endregion

	/// <summary>
	/// Default di contactK salvato.
	/// Proprietà usata per la serializzazione.
	/// </summary>
	[Browsable(false)]
	[XmlElement("DefaultContactK")]
	public double XMLdefaultContactK
	{
		get{return m_defaultContactK;}
		set{m_defaultContactK = value;}
	}
	/// <summary>
	/// defaultContactFriction salvato.
	/// Proprietà usata per la serializzazione.
	/// </summary>
	[Browsable(false)]
	[XmlElement("DefaultContactFriction")]
	public double XMLdefaultContactFriction
	{
		get{return m_defaultContactFriction;}
		set{m_defaultContactFriction = value;}
	}
	/// <summary>
	/// detectTime salvato.
	/// Proprietà usata per la serializzazione.
	/// </summary>
	[Browsable(false)]
	[XmlElement("DetectTime")]
	public double XMLdetectTime
	{
		get{return m_detectTime;}
		set{m_detectTime = value;}
	}
	/// <summary>
	/// Applica IComparer per ordinare le collisioni.
	/// </summary>
	private class CollisionKeyIDComparer : IComparer
	{
		#region IComparer Members
		/// <summary>
		/// Ordina per key crescente, poi per offsetToPrevKey e Hash decrescenti.
		/// </summary>
		/// <param name="x">Prima collisione</param>
		/// <param name="y">Seconda collisione</param>
		/// <returns>Ordinamento</returns>
		public int Compare(object x, object y)
		{
			DrawCollision collisionX = x as DrawCollision;
			DrawCollision collisionY = y as DrawCollision;
			// Keys ascend; within a key, a larger offset and then a larger Hash come first.
			if (collisionX.key != collisionY.key) return collisionX.key < collisionY.key ? -1 : 1;
			if (collisionX.offsetToPrevKey != collisionY.offsetToPrevKey) return collisionX.offsetToPrevKey > collisionY.offsetToPrevKey ? -1 : 1;
			if (collisionX.Hash() != collisionY.Hash()) return collisionX.Hash() > collisionY.Hash() ? -1 : 1;
		    return 0;
		}
		#endregion
	}
}
}
