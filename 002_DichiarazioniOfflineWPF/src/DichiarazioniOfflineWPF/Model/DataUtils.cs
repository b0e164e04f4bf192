/*
 * Reflection helpers that move data between model objects and DataTables, copy properties between
 * objects by name, and clone or diff BaseModel graphs. DataTable conversion pairs CreateDataTable,
 * which builds one column per property, with FillData or FillDataString, which write one row per
 * object. The copy helpers match differently: PropertiesSet ignores case and copies only simple
 * types, while CopyPropertiesTo needs exact names and copies any type. CompareUtils builds a diff
 * in two steps. CloneBaseObject first deep-copies the main object with state cleared, then
 * CompareObjects walks both objects, flags new, modified and deleted children in that copy and
 * drops unchanged ones.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Diagnostics;
using System.Linq.Expressions;

namespace DichiarazioniOfflineWPF.Model
{
    public static class DataUtils
    {
        #region Conversioni DataTable

        /// <summary>
        /// Maps each row to a new T, which needs a public parameterless constructor, by setting
        /// every public property whose name matches a column. Columns with no matching property are
        /// ignored, and an empty table gives an empty list.
        /// </summary>
        public static List<T> ConvertDataTableToCollection<T>(this DataTable dt)
        {
            List<T> data = new List<T>();
            //Uso la reflection per avere una lista delle props in modo da avere anche il tipo dinamico
            Type typeOfObject = typeof(T);
            PropertyInfo[] properties = typeOfObject.GetProperties();
            List<DataColumn> columnNames = dt.Columns.Cast<DataColumn>().ToList();
            foreach (DataRow row in dt.Rows)
            {
                T this_object = (T)Activator.CreateInstance(typeOfObject);
                foreach (PropertyInfo prop in properties)
                {
                    // A failure on one property is swallowed and leaves that property at its
                    // constructed value, so one bad cell never stops the conversion. Examples are
                    // a DBNull cell for a property not typed object, or a property without a
                    // setter.
                    try
                    {
                        // Column matching is by exact, case-sensitive name.
                        DataColumn DBcolumn = columnNames.Find(c => c.ColumnName == prop.Name);
                        if (DBcolumn != null)
                            prop.SetValue(this_object, row[prop.Name], null);
                    }
                    catch
                    {
                    }
                }
                data.Add(this_object);
            }
            return data;
        }

        /// <summary>
        /// Same as the two-argument overload, with columns typed like the properties.
        /// </summary>
        public static DataTable ConvertToDataTable(object[] array)
        {
            return ConvertToDataTable(array, false);
        }

        /// <summary>
        /// Columns come from the array's runtime element type, not from each element. An Order[]
        /// passed as object[] yields Order's properties, while a plain object[] yields a table
        /// without columns. With allStringCols every column is a string and values are written as
        /// ToString text.
        /// </summary>
        static public DataTable ConvertToDataTable(object[] array, bool allStringCols)
        {
            PropertyInfo[] properties = array.GetType().GetElementType().GetProperties();
            DataTable dtRet = CreateDataTable(properties, allStringCols);
            if (array.Length != 0)
            {
                // A null element makes the property read throw, since there is no instance to read
                // from.
                foreach (object o in array)
                    if (!allStringCols)
                        FillData(properties, dtRet, o);
                    else
                        FillDataString(properties, dtRet, o);
            }
            return dtRet;
        }

        #endregion

        #region Copy lists

        /// <summary>
        /// Appends to Target without clearing it. Each new TTarget needs a public parameterless
        /// constructor and receives the simple-typed properties that PropertiesSet matches by
        /// case-insensitive name. Errors from mismatched types propagate.
        /// </summary>
        public static void CopyList<TSource, TTarget>(List<TSource> Source, List<TTarget> Target)
        {
            foreach (TSource sourceSing in Source)
            {
                object t = Activator.CreateInstance(typeof(TTarget));
                PropertiesSet(sourceSing, t);
                Target.Add((TTarget)t);
            }
        }

        /// <summary>
        /// Unlike CopyList, names must match exactly and properties of every type are copied, with
        /// reference-typed values assigned as the same reference rather than cloned. Failures on
        /// single properties are ignored.
        /// </summary>
        public static void CopyList2<TSource, TTarget>(List<TSource> Source, List<TTarget> Target)
        {
            foreach (TSource sourceSing in Source)
            {
                TTarget dest = (TTarget)Activator.CreateInstance(typeof(TTarget));
                sourceSing.CopyPropertiesTo(dest);
                Target.Add((TTarget)dest);
            }
        }

        /// <summary>
        /// Uses typeof(T) and typeof(U), so an object passed through a base-typed variable
        /// contributes only the base type's properties. Each writable destination property receives
        /// each readable source property of the same exact name. A set that throws, for example on
        /// a type mismatch, is skipped.
        /// </summary>
        public static void CopyPropertiesTo<T, U>(this T source, U dest)
        {
            IEnumerable<PropertyInfo> sourceProps = typeof(T).GetProperties().Where(x => x.CanRead);
            IEnumerable<PropertyInfo> destProps = typeof(U).GetProperties().Where(x => x.CanWrite);

            foreach (var destProp in destProps)
            {
                foreach (var sourceProp in sourceProps.Where(p => p.Name == destProp.Name))
                {
                    try
                    {
                        destProp.SetValue(dest, sourceProp.GetValue(source, null), null);
                    }
                    catch(Exception) { }
                }
            }
        }

        #endregion

        #region Common methods

        /// <summary>
        /// Crea una Datatable a partire da una serie di propietà.
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        /// 
        static public DataTable CreateDataTable(PropertyInfo[] properties)
        {
            // Typed columns, as in the two-argument overload with allStringCols false.
            return CreateDataTable(properties, false);
        }

        /// <summary>
        /// Builds one column per property, named after it. A Nullable&lt;T&gt; property gets a
        /// column of T, because DataColumn does not take nullable types; missing values are stored
        /// as DBNull instead. Example: an int? Age property yields an Int32 column Age, or a String
        /// column when allStringCols is true.
        /// </summary>
        static public DataTable CreateDataTable(PropertyInfo[] properties, bool allStringCols)
        {
            DataTable dataTable = new DataTable();

            DataColumn column = null;
            foreach (PropertyInfo pi in properties)
            {
                column = new DataColumn();
                column.ColumnName = pi.Name;
                if (!allStringCols)
                {
                    if (pi.PropertyType.IsGenericType && pi.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        column.DataType = pi.PropertyType.GetGenericArguments()[0];
                    else
                        column.DataType = pi.PropertyType;
                }
                else
                    column.DataType = typeof(string);
                // Two properties with the same name, such as a member hidden with new, make Add
                // throw, because column names must be unique.
                dataTable.Columns.Add(column);
            }
            return dataTable;
        }

        /// <summary>
        /// Returns default(T) for a null row. Otherwise every column must match, by exact name, a
        /// public property on T with a compatible type. A missing property, or a DBNull value for a
        /// property not typed object, throws and the exception is passed on;
        /// ConvertDataTableToCollection instead skips such cells.
        /// </summary>
        public static T DataRowToCustomObject<T>(DataRow row)
        {
            T ret = default(T);

            if (row != null)
            {
                ret = Activator.CreateInstance<T>();

                //Casto e riempio con i SET
                foreach (DataColumn col in row.Table.Columns)
                {
                    PropertyInfo prop = ret.GetType().GetProperty(col.ColumnName);
                    try
                    {
                        object valoreColonna = row[col.ColumnName];
                        prop.SetValue(ret, valoreColonna, null);
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Recupera la lista di parametri-valore da un oggetto
        /// </summary>
        /// <param name="atype"></param>
        /// <returns></returns>
        public static Dictionary<string, object> DictionaryProps_Values_FromType(object atype)
        {
            if (atype == null)//Se l'oggetto è null esco
                return new Dictionary<string, object>();
            Type myType = atype.GetType();
            PropertyInfo[] myPropInfo = myType.GetProperties();
            Dictionary<string, object> ret = new Dictionary<string, object>();
            foreach (PropertyInfo p in myPropInfo)
            {
                // Keys are the public property names of the runtime type and values are read as
                // they are now. An indexer needs arguments, so a type with one makes GetValue
                // throw, and two properties sharing a name make Add throw.
                object s = p.GetValue(atype, new object[] { });
                ret.Add(p.Name, s);
            }
            return ret;
        }
        
        /// <summary>
        /// Della serie dei parametri di uno oggetto copia i valori in una datatable.
        /// </summary>
        /// <param name="properties"></param>
        /// <param name="dt"></param>
        /// <param name="o"></param>
        /// 
        static public void FillData(PropertyInfo[] properties, DataTable dt, object o)
        {
            // Every property needs a same-named column in dt that can take its value;
            // CreateDataTable with the same properties and allStringCols false provides this. The
            // row is added only after all columns are set, so a failing property leaves dt
            // unchanged.
            DataRow dr = dt.NewRow();
            foreach (PropertyInfo pi in properties)
            {
                // Null becomes DBNull.Value, the table's marker for missing data. For a non-null
                // value the getter runs twice, once for the check and once for the write.
                if (pi.GetValue(o, null) == null)
                    dr[pi.Name] = DBNull.Value;
                else
                    dr[pi.Name] = pi.GetValue(o, null);
            }
            dt.Rows.Add(dr);
        }

        static public void FillDataString(PropertyInfo[] properties, DataTable dt, object o)
        {
            // Works like FillData but stores each value's ToString text, so the columns must be
            // strings. Dates and decimals are formatted with the current culture, so 1.5m may
            // become "1,5".
            DataRow dr = dt.NewRow();
            foreach (PropertyInfo pi in properties)
            {
                if (pi.GetValue(o, null) == null)
                    dr[pi.Name] = DBNull.Value;
                else
                    dr[pi.Name] = pi.GetValue(o, null).ToString();
            }
            dt.Rows.Add(dr);
        }

        /// <summary>
        /// Sets every public property whose type is exactly string to "A" and leaves properties of
        /// all other types as they are. A string property without a setter makes SetValue throw.
        /// </summary>
        public static void FillTestData(object source)
        {
            for (int i = 0; i < source.GetType().GetProperties().Length; i++)
            {
                PropertyInfo propInfoSource = source.GetType().GetProperties()[i];
                object oValue = propInfoSource.GetValue(source, null);
                switch (propInfoSource.PropertyType.FullName)
                {
                    case "System.String":
                        propInfoSource.SetValue(source, "A", null);
                        break;
                }                   
            }
        }

        /// <summary>
        /// Compares properties by position, not by name: the i-th property of source is read
        /// against the i-th of destination. Both must list their properties in the same order, and
        /// destination needs at least as many, or indexing throws. Only source values that are
        /// currently string, int, DateTime or bool are checked, so null values and decimals are
        /// never compared. IsModified, IsNew and IsDeleted are ignored.
        /// </summary>
        public static bool IsModifiedObject(object source, object destination)
        {
            bool ret = false;
            try
            {
                for (int i = 0; i < source.GetType().GetProperties().Length; i++)
                {
                    PropertyInfo propInfoSource = source.GetType().GetProperties()[i];
                    PropertyInfo propInfoDestination = destination.GetType().GetProperties()[i];
                    object oValueSource = propInfoSource.GetValue(source, null);
                    object oValueDestination = propInfoDestination.GetValue(destination, null);
                    if ((oValueSource is string) || (oValueSource is int) || (oValueSource is DateTime) || (oValueSource is bool))
                    {
                        if(propInfoSource.Name != "IsModified"
                            && propInfoSource.Name != "IsNew"
                            && propInfoSource.Name != "IsDeleted")
                            if(!oValueSource.Equals(oValueDestination))
                                return true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// An utility for setting/copying properties values from one object
        /// to another which are having the identical property names.
        /// </summary>
        /// 
        public static void PropertiesSet(object source, object destination)
        {
            try
            {
                // Destination properties are matched by name ignoring case, and may be non-public.
                // Only simple types are copied. A destination property without a setter is skipped;
                // one with a mismatched type makes SetValue throw.
                for (int i = 0; i < source.GetType().GetProperties().Length; i++)
                {
                    PropertyInfo propInfoSource = source.GetType().GetProperties()[i];
                    PropertyInfo propInfoDestination = destination.GetType().GetProperty(
                            propInfoSource.Name,
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
                    if (propInfoSource != null && propInfoDestination != null && propInfoDestination.CanWrite)
                    {
                        object oValue = propInfoSource.GetValue(source, null);
                        // The destination property must also be readable, because its current
                        // value is read before the write.
                        object oValueDest = propInfoDestination.GetValue(destination, null);
                        if (CompareUtils.IsSimpleType(propInfoSource.PropertyType))
                        {
                            // This compares references, and each read boxes a value type anew. So
                            // the write is skipped only when both are the same reference, such as
                            // both null or one shared string instance; equal ints are still
                            // written.
                            if (oValue != oValueDest)
                            {
                                propInfoDestination.SetValue(destination, oValue, null);
                            }
                        }
                        //Le Collections non vengono propagate
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        #endregion

        #region List Helpers
        /// <summary>
        /// Builds a List of the runtime type t and fills it with each item converted through
        /// IConvertible.ToType with no format provider. Items must implement IConvertible and
        /// support the conversion, or the cast or the conversion throws. Example: a
        /// List&lt;string&gt; holding "5" with t = typeof(int) returns a List&lt;int&gt; holding 5,
        /// typed as object for the caller to cast.
        /// </summary>
        public static object ToNonAnonymousList<T>(this List<T> list, Type t)
        {
            //define system Type representing List of objects of T type:
            var genericType = typeof(List<>).MakeGenericType(t);

            //create an object instance of defined type:
            var l = Activator.CreateInstance(genericType);

            //get method Add from from the list:
            MethodInfo addMethod = l.GetType().GetMethod("Add");

            //create desired things from the objects in the list:
            foreach (T item in list)
            {
                //call Add on list object instance and pass the confirmedType instance as an argument:
                addMethod.Invoke(l, new object[] { ((IConvertible)item).ToType(t, null) });
            }

            //return your list:
            return l;
        }
        #endregion

        #region Compare

        /// <summary>
        /// Reflection-based cloning and diffing for BaseModel graphs; the type tests below decide
        /// whether a property is copied as a value, rebuilt as a list or followed into a child
        /// object.
        /// </summary>
        public static class CompareUtils
        {
            /// <summary>
            /// Copies the items of an IList into a new List&lt;BaseModel&gt; and returns null for
            /// null input. A non-IList argument or a non-BaseModel item throws
            /// InvalidCastException. The result holds the same item references in a separate
            /// container, so adding to or removing from it leaves the original list unchanged.
            /// </summary>
            public static List<BaseModel> GetList(object OrigList)
            {
                try
                {
                    List<BaseModel> ret = null;
                    IList list = (IList)OrigList;
                    if (list != null)
                    {
                        ret = new List<BaseModel>();
                        foreach (BaseModel item in list)
                            ret.Add(item);
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            internal static bool IsArray(Type t)
            {
                return t.IsArray;
            }

            internal static bool IsClass(Type t)
            {
                return t.IsClass;
            }

            /// <summary>
            /// The interface is looked up by name; arrays implement IList, so they count as lists
            /// here too.
            /// </summary>
            internal static bool IsIList(Type t)
            {
                return t.GetInterface("System.Collections.IList", true) != null;
            }

            /// <summary>
            /// Nullable&lt;T&gt; is judged by T. Enums and structs such as TimeSpan are neither
            /// simple here nor classes. CloneBaseObject, CloneObject, CompareObjects and
            /// PropertiesSet therefore pass over such properties.
            /// </summary>
            internal static bool IsSimpleType(Type t)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                    t = Nullable.GetUnderlyingType(t);
                return t.IsPrimitive
                    || t == typeof(DateTime)
                    || t == typeof(decimal)
                    || t == typeof(string)
                    || t == typeof(Guid);
            }

            /// <summary>
            /// Deep-copies a BaseModel through its runtime type's public parameterless constructor
            /// and throws if there is none. List properties get a new list of the source list's
            /// runtime type, with each item cloned recursively. Other class-typed properties are
            /// cloned recursively too, so they must hold a BaseModel or null, and the graph must
            /// have no cycles. With DoClearState, ClearState is called on the copy and on every
            /// cloned child.
            /// </summary>
            public static BaseModel CloneBaseObject(BaseModel sourceToClone, bool DoClearState)
            {
                if (sourceToClone == null)
                    return null;
                BaseModel ret = null;
                try
                {
                    ConstructorInfo ctor = sourceToClone.GetType().GetConstructor(new Type[0]);
                    if (ctor != null)
                        ret = (BaseModel)ctor.Invoke(null);
                    if (ret == null)
                        throw new Exception("Impossibile ricreare un oggetto di tipo " + sourceToClone.GetType().Name);
                    PropertyInfo[] properties = sourceToClone.GetType().GetProperties();
                    foreach (PropertyInfo prop in properties)
                    {
                        // A computed property without a setter has nothing to copy.
                        if (!prop.CanWrite)
                            continue;
                        object value = prop.GetValue(sourceToClone, null);
                        // The getter's declared return type picks the branch, while a list is
                        // rebuilt from its value's runtime type.
                        if (IsSimpleType(prop.GetGetMethod().ReturnType))
                            prop.SetValue(ret, value, null);
                        else if (IsIList(prop.GetGetMethod().ReturnType))
                        {
                            if (value == null)
                                prop.SetValue(ret, null, null);
                            else
                            {
                                // When the list type has no parameterless constructor, as with
                                // arrays, the property is not replaced. The items then go into
                                // whatever list the new object's constructor left there, and a
                                // null one makes Add throw.
                                ConstructorInfo listCtor = value.GetType().GetConstructor(new Type[0]);
                                if (listCtor != null)
                                    prop.SetValue(ret, listCtor.Invoke(null), null);
                                IList destList = (IList)prop.GetValue(ret, null);
                                IEnumerator enumerator = (value as IList).GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    // List items must be BaseModel instances; each is cloned
                                    // recursively with the same DoClearState.
                                    BaseModel child = CloneBaseObject((BaseModel)enumerator.Current, DoClearState);
                                    if (DoClearState)
                                        child.ClearState();
                                    destList.Add(child);
                                }
                            }
                        }
                        else if (IsClass(prop.GetGetMethod().ReturnType))
                        {
                            // A null child clones to null, so a null property stays null on the
                            // copy.
                            BaseModel child = CloneBaseObject((BaseModel)value, DoClearState);
                            if (DoClearState && child != null)
                                child.ClearState();
                            prop.SetValue(ret, child, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                if (DoClearState)
                    ret.ClearState();
                return ret;
            }

            /// <summary>
            /// Copies S into a new T, built through T's public parameterless constructor, and
            /// matches properties by name across the two types. Every public property of the
            /// source's runtime type must exist on T or an exception is thrown; read-only
            /// destination properties are skipped. Simple values are assigned as they are, so their
            /// types must be assignable. A null source gives default(T).
            /// </summary>
            public static T CloneObject<T, S>(S sourceToClone)
            {
                if (sourceToClone == null)
                    return default(T);
                T ret = default(T);
                try
                {
                    ConstructorInfo ctor = typeof(T).GetConstructor(new Type[0]);
                    if (ctor != null)
                        ret = (T)ctor.Invoke(null);
                    if (ret == null)
                        throw new Exception("Impossibile ricreare un oggetto di tipo " + typeof(T).FullName);
                    PropertyInfo[] properties = sourceToClone.GetType().GetProperties();
                    foreach (PropertyInfo prop in properties)
                    {
                        PropertyInfo destProp = ret.GetType().GetProperty(prop.Name);
                        if (destProp == null)
                            throw new Exception("Proprietà (" + prop.Name + ") trovata su " + typeof(S).FullName + " ma non su " + typeof(T).FullName);
                        // A computed property without a setter has nothing to copy.
                        if (!destProp.CanWrite)
                            continue;
                        object value = prop.GetValue(sourceToClone, null);
                        if (IsSimpleType(prop.PropertyType))
                        {
                            destProp.SetValue(ret, value, null);
                        }
                        else if (IsIList(prop.PropertyType) || IsArray(prop.PropertyType))
                        {
                            if (value == null)
                            {
                                destProp.SetValue(ret, null, null);
                            }
                            else
                            {
                                // Example: a source List<Row> of 3 items copied to a Row2[]
                                // property creates a Row2 array of length 3. Indexes 0, 1 and 2
                                // are filled, since index starts at -1 and is incremented before
                                // each store. A list destination instead gets a new list and Add
                                // calls.
                                int count;
                                Type destElementType;
                                if (IsArray(prop.PropertyType))
                                    count = (value as Array).Length;
                                else
                                    count = (value as IList).Count;
                                if (IsArray(destProp.PropertyType))
                                {
                                    destElementType = destProp.PropertyType.GetElementType();
                                    destProp.SetValue(ret, Array.CreateInstance(destProp.PropertyType.GetElementType(), count), null);
                                }
                                else
                                {
                                    ConstructorInfo listCtor = destProp.PropertyType.GetConstructor(new Type[0]);
                                    if (listCtor != null)
                                        destProp.SetValue(ret, listCtor.Invoke(null), null);
                                    // The element type is the first generic argument, so a
                                    // non-array destination must be a generic collection such as
                                    // List<T>. If its type has no parameterless constructor, the
                                    // list left by T's constructor receives the items.
                                    destElementType = destProp.PropertyType.GetGenericArguments()[0];
                                }
                                IEnumerator enumerator;
                                if (IsArray(prop.PropertyType))
                                    enumerator = (value as Array).GetEnumerator();
                                else
                                    enumerator = (value as IList).GetEnumerator();
                                int index = -1;
                                while (enumerator.MoveNext())
                                {
                                    MethodInfo cloneMethod;
                                    // Each element is cloned by this same method, made generic
                                    // over the destination and source element types, so the same
                                    // constructor and property-name rules apply to elements.
                                    MethodInfo genericClone = typeof(CompareUtils).GetMethod("CloneObject", BindingFlags.Static | BindingFlags.Public);
                                    if (IsArray(prop.PropertyType))
                                        cloneMethod = genericClone.MakeGenericMethod(destElementType, prop.PropertyType.GetElementType());
                                    else
                                        cloneMethod = genericClone.MakeGenericMethod(destElementType, prop.PropertyType.GetGenericArguments()[0]);
                                    if (cloneMethod == null)
                                        throw new Exception("Errore di ricorsione durante la clonazione dell'oggetto!");
                                    object clonedItem = cloneMethod.Invoke(null, new object[] { enumerator.Current });
                                    if (IsArray(destProp.PropertyType))
                                    {
                                        index++;
                                        ((Array)destProp.GetValue(ret, null)).SetValue(clonedItem, index);
                                    }
                                    else
                                    {
                                        ((IList)destProp.GetValue(ret, null)).Add(clonedItem);
                                    }
                                }
                            }
                        }
                        else if (IsClass(prop.PropertyType))
                        {
                            // A null value makes the recursive call return default, so the
                            // destination property is set to null.
                            MethodInfo cloneMethod = typeof(CompareUtils).GetMethod("CloneObject", BindingFlags.Static | BindingFlags.Public)
                                .MakeGenericMethod(destProp.PropertyType, prop.PropertyType);
                            if (cloneMethod == null)
                                throw new Exception("Errore di ricorsione durante la clonazione dell'oggetto!");
                            object clonedValue = cloneMethod.Invoke(null, new object[] { value });
                            destProp.SetValue(ret, clonedValue, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return ret;
            }

            /// <summary>
            /// Returns a cleared copy of MainObj that keeps only what differs from CompareObj, with
            /// children in it flagged as new, modified or deleted and unchanged children removed.
            /// The root is flagged IsModified when its own simple properties differ, or when only
            /// children differ and PropagaModifica is set. Either argument null gives null.
            /// </summary>
            public static BaseModel GetChanges(BaseModel MainObj, BaseModel CompareObj, bool PropagaModifica)
            {
                if (MainObj == null || CompareObj == null)
                    return null;
                BaseModel ret = null;
                try
                {
                    ret = CloneBaseObject(MainObj, true);
                    EsitoComparazione esito = CompareObjects(MainObj, CompareObj, ret, PropagaModifica);
                    // Nuovo cannot reach here, because CompareObjects returns it only for a null
                    // compare object.
                    if ((esito == EsitoComparazione.FiglioDiverso && PropagaModifica) || esito == EsitoComparazione.Diverso)
                        ret.IsModified = true;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return ret;
            }

            /// <summary>
            /// Compares obj1 with obj2 property by property and writes the results into clone.
            /// Clone is either a separate copy of obj1 or obj1 itself when called for list items.
            /// obj1's PropertyInfo objects read obj2, so obj2 must be of obj1's type or a derived
            /// one. Returns Nuovo for a null obj2, Diverso when a simple property differs,
            /// FiglioDiverso when only children were flagged, else Uguale.
            /// </summary>
            private static EsitoComparazione CompareObjects(BaseModel obj1, BaseModel obj2, BaseModel clone, bool PropagaModifica)
            {
                try
                {
                    PropertyInfo[] properties = obj1.GetType().GetProperties();
                    EsitoComparazione esito = EsitoComparazione.Uguale;
                    bool childChanged = false;
                    PropertyInfo debugProp = clone.GetType().GetProperty("DebugString");
                    // Debug text is gathered only with a debugger attached and when the clone's
                    // type has a DebugString property. Each differing simple property adds one
                    // line such as Amount: "5" <> "7".
                    string debugString = "";
                    foreach (PropertyInfo prop in properties)
                    {
                        // State flags and the debug text never count as differences.
                        if (prop.Name == "IsNew" || prop.Name == "IsDeleted" || prop.Name == "IsModified" || prop.Name == "DebugString")
                            continue;

                        string value1Text = "Null";
                        string value2Text = "Null";
                        object value1 = prop.GetValue(obj1, null);
                        object value2 = null;
                        if (obj2 != null)
                            value2 = prop.GetValue(obj2, null);
                        else
                            esito = EsitoComparazione.Nuovo;
                        object cloneValue = prop.GetValue(clone, null);
                        // A property set on obj1 but null on the clone, such as one the clone did
                        // not copy because it has no setter, is left out.
                        if (value1 != null && cloneValue == null)
                            continue;

                        if (IsSimpleType(prop.GetGetMethod().ReturnType))
                        {
                            if (esito == EsitoComparazione.Nuovo)
                                continue;
                            if (value1 != null)
                                value1Text = value1.ToString();
                            if (value2 != null)
                                value2Text = value2.ToString();
                            // Exactly one null side counts as different, and "Null" stands in for
                            // it in the debug line.
                            if ((value1 == null && value2 != null) || (value1 != null && value2 == null))
                            {
                                esito = EsitoComparazione.Diverso;
                                if (Debugger.IsAttached && debugProp != null)
                                    debugString = debugString + prop.Name + ": \"" + value1Text + "\" <> \"" + value2Text + "\"\n";
                            }
                            else
                            {
                                if (value1 == null && value2 == null)
                                    continue;
                                // Both values are non-null here. The value must implement
                                // IComparable, as the simple types do, and accept value2's type;
                                // for example 5 against 7 gives a non-zero result and Diverso.
                                IComparable comparable = value1 as IComparable;
                                if (comparable.CompareTo(value2) != 0)
                                {
                                    if (Debugger.IsAttached && debugProp != null)
                                        debugString = debugString + prop.Name + ": \"" + value1Text + "\" <> \"" + value2Text + "\"\n";
                                    esito = EsitoComparazione.Diverso;
                                }
                            }
                        }
                        else if (IsIList(prop.GetGetMethod().ReturnType))
                        {
                            // These are separate copies of the lists; changes to cloneList are
                            // written back into the clone's own list at the end.
                            List<BaseModel> list1 = GetList(value1);
                            List<BaseModel> list2 = GetList(value2);
                            List<BaseModel> cloneList = GetList(cloneValue);
                            // With no items to compare against, every item in the clone's list is
                            // marked IsNew.
                            if (value2 == null || list2.Count == 0)
                            {
                                if (cloneList != null)
                                {
                                    foreach (BaseModel item in cloneList)
                                        item.IsNew = true;
                                }
                            }
                            else
                            {
                                // Compare items absent from list1 by IdBaseObjectModel were
                                // removed; with no list1 at all, every compare item was. They are
                                // re-added as flagged copies so the deletion survives in the diff.
                                // Ids must be unique within a list for this matching.
                                IEnumerable<BaseModel> deletedItems = list2.Where(findDelOld => list1 == null ||
                                    !list1.Select(findDelNew => findDelNew.IdBaseObjectModel).Contains(findDelOld.IdBaseObjectModel));
                                // The clone has no list either, so a new one of the property's
                                // type is set on it to hold the deletions.
                                if (deletedItems.Count() > 0 && list1 == null)
                                {
                                    ConstructorInfo listCtor = prop.PropertyType.GetConstructor(new Type[0]);
                                    if (listCtor != null)
                                    {
                                        cloneValue = listCtor.Invoke(null);
                                        prop.SetValue(clone, cloneValue, null);
                                        cloneList = GetList(cloneValue);
                                    }
                                }
                                foreach (BaseModel deleted in deletedItems)
                                {
                                    // Each deletion entry is a new object of the deleted item's
                                    // runtime type that carries only its simple properties, copied
                                    // by PropertiesSet, with state cleared before IsDeleted is
                                    // set.
                                    BaseModel deletedCopy = null;
                                    ConstructorInfo itemCtor = deleted.GetType().GetConstructor(new Type[0]);
                                    if (itemCtor != null)
                                        deletedCopy = (BaseModel)itemCtor.Invoke(null);
                                    DataUtils.PropertiesSet(deleted, deletedCopy);
                                    deletedCopy.ClearState();
                                    deletedCopy.IsDeleted = true;
                                    cloneList.Add(deletedCopy);
                                    childChanged = true;
                                }
                                // Each remaining clone item is matched by IdBaseObjectModel and
                                // compared in place, so its own nested children are pruned inside
                                // it. Example: ids 1,2,3 against 2,3,4 with item 3 changed appends
                                // a deleted copy of 4, marks 1 IsNew and 3 IsModified, and removes
                                // 2, leaving 1,3,4.
                                ArrayList unchangedItems = new ArrayList();
                                foreach (BaseModel item in cloneList)
                                {
                                    // Deletion entries have no counterpart in obj1, so they are
                                    // not compared again.
                                    if (item.IsDeleted)
                                        continue;
                                    bool found = false;
                                    foreach (BaseModel other in list2)
                                    {
                                        if (item.IdBaseObjectModel == other.IdBaseObjectModel)
                                        {
                                            found = true;
                                            EsitoComparazione childEsito = CompareObjects(item, other, item, PropagaModifica);
                                            // A FiglioDiverso result keeps the item but flags
                                            // nothing and does not mark this level as changed.
                                            if (childEsito == EsitoComparazione.Diverso)
                                            {
                                                item.IsModified = true;
                                                childChanged = true;
                                            }
                                            else if (childEsito == EsitoComparazione.Uguale)
                                                unchangedItems.Add(item);
                                            break;
                                        }
                                    }
                                    if (!found)
                                    {
                                        item.IsNew = true;
                                        childChanged = true;
                                    }
                                }
                                // Removal waits until after the loop because cloneList was being
                                // enumerated there.
                                if (unchangedItems.Count > 0)
                                {
                                    foreach (object unchanged in unchangedItems)
                                        cloneList.Remove((BaseModel)unchanged);
                                }
                                // An empty result sets the clone's property to null. Otherwise the
                                // clone's own list object is emptied and refilled from cloneList,
                                // so it shows the additions and removals made on the copy.
                                if (cloneList.Count == 0)
                                    prop.SetValue(clone, null, null);
                                else
                                {
                                    ((IList)cloneValue).Clear();
                                    foreach (BaseModel item in cloneList)
                                        ((IList)cloneValue).Add(item);
                                }
                            }
                        }
                        else if (value1 != null && IsClass(value1.GetType()))
                        {
                            // Recurses against obj2's child, which may be null and then yields
                            // Nuovo; a child set only on obj2 (value1 null) is not examined.
                            // Uguale prunes the child from the clone, and FiglioDiverso flags it
                            // modified only when PropagaModifica is set.
                            EsitoComparazione childEsito = CompareObjects((BaseModel)value1, (BaseModel)value2, (BaseModel)prop.GetValue(clone, null), PropagaModifica);
                            if (childEsito == EsitoComparazione.Diverso)
                            {
                                ((BaseModel)prop.GetValue(clone, null)).IsModified = true;
                                childChanged = true;
                            }
                            else if (childEsito == EsitoComparazione.Nuovo)
                            {
                                ((BaseModel)prop.GetValue(clone, null)).IsNew = true;
                                childChanged = true;
                            }
                            else if (childEsito == EsitoComparazione.Uguale)
                                prop.SetValue(clone, null, null);
                            else if (childEsito == EsitoComparazione.FiglioDiverso && PropagaModifica)
                            {
                                ((BaseModel)prop.GetValue(clone, null)).IsModified = true;
                                childChanged = true;
                            }
                        }
                    }
                    // Debug lines are added only when debugProp exists, so it is non-null whenever
                    // text is present.
                    if (debugString != "")
                        debugProp.SetValue(clone, debugString, null);
                    // Own differences outrank child changes: FiglioDiverso is used only when this
                    // level's simple properties all matched.
                    if (esito == EsitoComparazione.Uguale && childChanged)
                        esito = EsitoComparazione.FiglioDiverso;
                    return esito;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            private enum EsitoComparazione
            {
                /// <summary>
                /// No simple property differs and no child was flagged.
                /// </summary>
                Uguale = 0,
                /// <summary>
                /// At least one simple property differs.
                /// </summary>
                Diverso = 1,
                /// <summary>
                /// Simple properties match, but a nested list item or child was flagged.
                /// </summary>
                FiglioDiverso = 2,
                /// <summary>
                /// The compare object is null, so there is no counterpart.
                /// </summary>
                Nuovo = 3,
            }
        }

        #endregion
    }
}
