/*
 * Turns a rule set document, up to two fact documents and a list of rules documents into an NRules
 * session and runs it. The constructor only gathers facts and groups each rules document's rules
 * into a QuamelinDocumentRule. Init must run before Fire: it generates an assembly holding the
 * fact and rule types once and prepares the action type cache, and Fire returns without doing
 * anything while that assembly is null. Fire merges each document's rule expressions into one
 * condition, wraps it with an action into a QuamelinRule, then compiles the repository, inserts
 * fact and action objects into a new session and fires it while logging engine events.
 */
using RuleBasedSystemEditor;
using RuleBasedSystemEditor.Helper;
using RuleBasedSystemEditor.Properties;
using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using NRules;
using NRules.Diagnostics;
using NRules.RuleModel;
using System.Linq.Expressions;
using System.Reflection;

namespace RuleBasedSystemEngine.Classes
{
    /// <summary>
    /// Classe que reúne as informações necessárias para gerar as regras
    /// </summary>
    public class QuamelinRuleSet
    {

        /// <summary>
        /// Assembly generated by Init; it stays null until then, and Fire checks it before doing
        /// any work.
        /// </summary>
        private Assembly rsAssembly;
        private List<QuamelinDocumentRule> _docRules;
        private List<Fact> _facts;
        private int _type;
        /// <summary>
        /// Types that ReflectionHelper.GetTypes finds in the generated assembly for the facts; Fire
        /// builds one parameter per entry, and FillFacts matches these types to facts by simple
        /// name.
        /// </summary>
        private List<Type> _types;
        /// <summary>
        /// Caches each rules document's action type by document name, so the assembly is looked up
        /// only once per document across repeated Fire calls.
        /// </summary>
        private Dictionary<string, Type> _actionTypes = null;
        private List<AggregateFunction> aggregateFunctions;


        /// <summary>
        /// Rule set document name with folder separators replaced by '_', for example "Plant/Main"
        /// becomes "Plant_Main"; it stays empty when no rule set config is given.
        /// </summary>
        private string _docName = "";

        /// <summary>
        /// Obtém o nome do documento do conjunto de regras
        /// </summary>
        public string DocName
        {
            get
            {
                return _docName;
            }
        }

        /// <summary>
        /// Obtém o nome do documento com '/' para separadores de pasta
        /// </summary>
        public string DocFullName
        {
            get
            {
                if (_docName != null)
                {
                    // Reverses the flattening by turning every '_' back into a separator, so an
                    // underscore that was already in a name also becomes one: "Plant/Line_1" is
                    // stored as "Plant_Line_1" and read back as "Plant/Line/1".
                    return _docName.Replace('_', Path.DirectorySeparatorChar);
                }
                else
                {
                    return "";
                }
                
            }
        }

        /// <summary>
        /// Default used when the rule set document or its RuleSetsConfig is null.
        /// </summary>
        private int _interval = 1000;

        /// <summary>
        /// Frequência para execução das regras
        /// </summary>
        public int Interval
        {
            get
            {
                return _interval;
            }
        }

        public QuamelinRuleSet(RBSDocument docRuleSet, RBSDocument mainFactDoc, RBSDocument factDoc, List<RBSDocument> rulesDoc)
        {
            // Without a rule set config, name, type, frequency and aggregate functions keep their
            // defaults, and aggregateFunctions stays null.
            if (docRuleSet != null && docRuleSet.RuleSetsConfig != null)
            {
                _docName = docRuleSet.FullNameDocument.Replace(Path.DirectorySeparatorChar.ToString(), "_");
                _type = docRuleSet.RuleSetsConfig.Type;
                _interval = docRuleSet.RuleSetsConfig.Frequency;
                aggregateFunctions = docRuleSet.RuleSetsConfig.AggregateFunctions;
            }
            
            // The main fact document's facts come first, and the second document is appended only
            // when it is not the same document, so a document passed in both places is not loaded
            // twice.
            _facts = new List<Fact>();
            if (mainFactDoc != null)
            {
                _facts = GetFacts(mainFactDoc);
            }
            if (factDoc != null && factDoc != mainFactDoc)
            {
                _facts.AddRange(GetFacts(factDoc));
            }
            _docRules = new List<QuamelinDocumentRule>();
            if (rulesDoc != null)
            {
                foreach (RBSDocument doc in rulesDoc)
                {
                    // Documents without a rules config are skipped and produce no
                    // QuamelinDocumentRule.
                    if (doc.RulesConfig == null)
                    {
                        continue;
                    }
                    // Each rules document becomes one QuamelinDocumentRule whose name matches the
                    // per-rule DocName set in GetRules.
                    string name = doc.FullNameDocument.Replace(Path.DirectorySeparatorChar.ToString(), "_");
                    List<Rule> rules = GetRules(doc);
                    // The document's priority and block connectors travel with its rules; Fire
                    // uses them for the rule priority and for how rules are joined.
                    QuamelinDocumentRule docRule = new QuamelinDocumentRule(name, doc.RulesConfig.Priority, doc.GetBlockConnectors());
                    docRule.AddRules(rules);
                    _docRules.Add(docRule);
                }
            }
            
        }

        /// <summary>
        /// Obtém a lista de fatos a partir dos ítens de configuração do documento
        /// </summary>
        /// <param name="doc">Documento</param>
        /// <returns>Lista de fatos</returns>
        private List<Fact> GetFacts(RBSDocument doc)
        {
            List<Fact> facts = new List<Fact>();

            // A null document or missing facts config yields an empty list.
            if (doc != null && doc.FactsConfig != null)
            {
                foreach (Fact fact in doc.FactsConfig.Facts)
                {
                    facts.Add(fact);
                }
            }

            return facts;
        }

        /// <summary>
        /// Obtém a lista de regras a partir dos ítens de configuração do documento
        /// </summary>
        /// <param name="doc">Documento</param>
        /// <returns>Lista de regras</returns>
        private List<Rule> GetRules(RBSDocument doc)
        {
            List<Rule> rules = new List<Rule>();

            if (doc != null && doc.RulesConfig != null)
            {
                foreach (Rule rule in doc.RulesConfig.Rules)
                {
                    // Stamps the flattened document name onto each rule object itself, so the
                    // shared Rule instances are modified, not copied.
                    rule.DocName = doc.FullNameDocument.Replace(Path.DirectorySeparatorChar.ToString(), "_");
                    rules.Add(rule);
                }
            }
            

            return rules;

        }

        /// <summary>
        /// Inicializa
        /// </summary>
        public void Init()
        {
            // Runs once: later calls keep the existing assembly and types, so facts or rules
            // changed afterwards are not regenerated.
            if (rsAssembly == null)
            {
                List<string> ruleNames = new List<string>();
                foreach (QuamelinDocumentRule rule in _docRules)
                {
                    ruleNames.Add(rule.Name);
                }



                // The generated assembly gets types for the facts and for each rules document
                // name; Fire later asks it for an action type per name.
                rsAssembly = ReflectionHelper.CreateRuleSetAssembly(_docName, _facts, ruleNames, true);

                List<Type> types = ReflectionHelper.GetTypes(rsAssembly, _facts);

                _types = types;
            }
            
            if (_actionTypes == null)
            {
                _actionTypes = new Dictionary<string, Type>();
            }
        }

        /// <summary>
        /// Executa o conjunto de regras
        /// </summary>
        public void Fire()
        {
            // Nothing is compiled or fired when Init has not run or there are no rules documents.
            if (rsAssembly != null && _docRules != null && _docRules.Count > 0)
            {
                // Shared by all documents in this call and created at most once, so the fallback
                // fact type and its inserted object are the same for every rule that needs it.
                Type factType = null;

                // The repository is rebuilt from scratch on every call, so each Fire compiles the
                // rules again.
                QuamelinRuleRepository repository = new QuamelinRuleRepository(_docName);
                foreach (QuamelinDocumentRule docRule in _docRules)
                {
                    string ruleDocName = docRule.Name;

                    Type actionType;

                    if (!_actionTypes.TryGetValue(ruleDocName, out actionType))
                    {
                        actionType = ReflectionHelper.GetActionType(rsAssembly, ruleDocName);
                        // Dictionary.Add is reached only after TryGetValue missed, so no duplicate
                        // key is added.
                        _actionTypes.Add(ruleDocName, actionType);
                    }

                    List<Type> factTypes = new List<Type>();
                    Expression allExpressions = null;
                    // Starts as "Or" so plain rules without an explicit operator are joined by Or.
                    string nextOperator = "Or";
                    // Built fresh for each document because the fallback fact parameter may be
                    // added to it below, and one entry per generated type is keyed by type name.
                    Dictionary<string, ParameterExpression> parameters = new Dictionary<string, ParameterExpression>();
                    foreach (Type type in _types)
                    {
                        parameters.Add(type.Name, Expression.Parameter(type, type.Name));
                    }

                    try
                    {
                        foreach (Rule rule in docRule.Rules)
                        {
                            Expression expression = null;
                            // Block documents build conditions with the block connectors; other
                            // documents build each rule's expressions on their own.
                            if (docRule.IsBlock)
                            {
                                expression = LambaExpressionHelper.CreateExpressionBlock(parameters, _facts, rule.Expressions.ToList(), factTypes, docRule.BlockConnectors, aggregateFunctions, true, null);
                            }
                            else
                            {
                                expression = LambaExpressionHelper.CreateExpression(parameters, _facts, rule.Expressions.ToList(), factTypes, aggregateFunctions, true, null);
                            }

                            // The first rule's expression starts the chain; each later rule is
                            // joined to everything built so far, left to right.
                            if (allExpressions == null)
                            {
                                allExpressions = expression;
                            }
                            else
                            {
                                if (docRule.IsBlock)
                                {
                                    // In block mode the operator comes from the connectors for the
                                    // current rule; in plain mode it is the one kept from the
                                    // previous rule.
                                    nextOperator = rule.GetRuleOperator(docRule.BlockConnectors);
                                }
                                
                                // Only "Or", in any case, gives Or; any other operator text is
                                // treated as And.
                                if (nextOperator.Equals("Or", StringComparison.OrdinalIgnoreCase))
                                {
                                    allExpressions = Expression.Or(allExpressions, expression);
                                }
                                else
                                {
                                    // The first And join uses Expression.And and later ones
                                    // AndAlso: with r1 Or r2, then And r3, then And r4, the result
                                    // is AndAlso(And(Or(r1, r2), r3), r4).
                                    if (allExpressions.NodeType == ExpressionType.And || allExpressions.NodeType == ExpressionType.AndAlso)
                                    {
                                        allExpressions = Expression.AndAlso(allExpressions, expression);
                                    }
                                    else
                                    {
                                        allExpressions = Expression.And(allExpressions, expression);
                                    }
                                }
                            }

                            if (!docRule.IsBlock)
                            {
                                // In plain mode the operator stored on a rule joins it to the next
                                // rule, and a missing one means Or.
                                nextOperator = (rule.NextOperator != null) ? rule.NextOperator.ToString() : "Or";
                            }

                        }

                        if (allExpressions != null)
                        {
                            // A condition that references no fact type still needs one pattern for
                            // the rule to match, so the shared Quamelin.SvFactTag type is used.
                            if (factTypes.Count == 0)
                            {
                                if (factType == null)
                                {
                                    factType = ReflectionHelper.CreateType(rsAssembly, "Quamelin.SvFactTag");
                                }
                                

                                // If the fallback type cannot be created, the lambda is built with
                                // no fact types.
                                if (factType != null)
                                {
                                    factTypes.Add(factType);
                                    parameters.Add(factType.Name, Expression.Parameter(factType, factType.Name));
                                }

                                
                            }

                            // cria a expressão lambda para as situações
                            LambdaExpression lambdaSituation = LambaExpressionHelper.CreateLambaExpression(parameters, allExpressions, _types, factTypes);
                            // Situation and action share the same factTypes list, so the action
                            // lambda takes exactly the fact types the condition binds.
                            List<LambaExpressionItem> situations = new List<LambaExpressionItem>()
                            {
                                new LambaExpressionItem(factTypes, lambdaSituation)
                            };


                            // cria a expressão lambda para a ação
                            LambdaExpression lambdaAction = global::RuleBasedSystemEngine.Helper.RuntimeHelper.CreateLambaExpressionAction(actionType, factTypes);
                            // The action lambda is built from the document's action type and the
                            // same fact types.
                            List<LambaExpressionItem> actions = new List<LambaExpressionItem>()
                            {
                                new LambaExpressionItem(factTypes, lambdaAction)
                            };

                            // adiciona a regra ao repositório
                            QuamelinRule rsRule = new QuamelinRule(ruleDocName, docRule.Priority, situations, actions, actionType);

                            // Each rules document becomes a single QuamelinRule named after the
                            // document, however many rules it holds.
                            repository.AddQuamelinRule(rsRule);

                        }

                    }
                    catch (Exception error)
                    {
                        // An error while building one document is logged and that document adds no
                        // rule; the remaining documents are still processed and the session still
                        // fires.
                        string msg = string.Format(StringTable.Rbs_Error_Generating_Rules, DocFullName, error.Message);
                        RuntimeHelper.Log(DocFullName, true, MessageSeverity.Error, msg);
                    }

                }

                // Rules are loaded, compiled and turned into a new session in this order on each
                // call.
                repository.LoadRules();

                ISession session = repository.Compile().CreateSession();

                // Action objects are inserted along with the fact rows, one instance per cached
                // action type, including types cached by earlier calls.
                List<object> objs = FillFacts(_facts, _actionTypes.Values.ToList(), _types);

                // One fallback fact object is inserted only when some rule needed the fallback
                // type, so those rules have a fact to match.
                if (factType != null)
                {
                    object obj = ReflectionHelper.CreateObject(factType);

                    if (obj != null)
                    {
                        objs.Add(obj);
                    }

                    
                }

                //alimenta a memória com os fatos
                foreach (object obj in objs)
                {
                    session.Insert(obj);
                }

                // Handlers are attached only around Fire and detached right after, so log messages
                // come only from this run and handlers are not left on the session.
                SubscribeEvents(session, true);

                session.Fire();

                SubscribeEvents(session, false);


            }

        }


        /// <summary>
        /// Se inscreve nos eventos que está ocorrendo no conjunto de regras
        /// </summary>
        /// <param name="session"> Sessão NRules criada</param>
        /// <param name="active">Ativo</param>
        private void SubscribeEvents(ISession session, Boolean active)
        {
            // A null session is ignored.
            if (session != null)
            {
                if (active)
                {
                    session.Events.RuleFiringEvent += Events_RuleFiringEvent;
                    session.Events.RuleFiredEvent += Events_RuleFiredEvent;
                    session.Events.LhsExpressionEvaluatedEvent += Events_LhsExpressionEvaluatedEvent;
                    session.Events.LhsExpressionFailedEvent += Events_LhsExpressionFailedEvent;
                    session.Events.RhsExpressionEvaluatedEvent += Events_RhsExpressionEvaluatedEvent;
                    session.Events.RhsExpressionFailedEvent += Events_RhsExpressionFailedEvent;
                }
                else
                {
                    session.Events.RuleFiringEvent -= Events_RuleFiringEvent;
                    session.Events.RuleFiredEvent -= Events_RuleFiredEvent;
                    session.Events.LhsExpressionEvaluatedEvent -= Events_LhsExpressionEvaluatedEvent;
                    session.Events.LhsExpressionFailedEvent -= Events_LhsExpressionFailedEvent;
                    session.Events.RhsExpressionEvaluatedEvent -= Events_RhsExpressionEvaluatedEvent;
                    session.Events.RhsExpressionFailedEvent -= Events_RhsExpressionFailedEvent;

                }
            }
             
        }

        /// <summary>
        /// Trata o erro na expressão do lado direito do ponto de vista da regra
        /// </summary>
        /// <param name="sender">Objeto sender</param>
        /// <param name="e">Expressão com erro</param>
        private void Events_RhsExpressionFailedEvent(object? sender, RhsExpressionErrorEventArgs e)
        {
            // All six engine event handlers log at Debug severity against the rule set's display
            // name.
            string msg = string.Format(StringTable.Rbs_RuleSet_Event_RhsExpressionFailed, DocFullName, e.Expression.ToString());
            RuntimeHelper.Log(DocFullName, true, MessageSeverity.Debug, msg);
        }

        /// <summary>
        /// Trata a expressão do lado direito que foi avaliada ao lado da regra
        /// </summary>
        /// <param name="sender">Objeto sender</param>
        /// <param name="e">Expressão avaliada que causou o evento</param>
        private void Events_RhsExpressionEvaluatedEvent(object? sender, RhsExpressionEventArgs e)
        {
            string msg = string.Format(StringTable.Rbs_RuleSet_Event_RhsExpressionEvaluated, DocFullName, e.Expression.ToString());
            RuntimeHelper.Log(DocFullName, true, MessageSeverity.Debug, msg);
        }

        /// <summary>
        /// Trata o erro na expressão do lado esquerdo do ponto de vista da regra
        /// </summary>
        /// <param name="sender">Objeto sender</param>
        /// <param name="e">Expressão com erro</param>
        private void Events_LhsExpressionFailedEvent(object? sender, LhsExpressionErrorEventArgs e)
        {
            string msg = string.Format(StringTable.Rbs_RuleSet_Event_LhsExpressionFailed, DocFullName, e.Expression.ToString());
            RuntimeHelper.Log(DocFullName, true, MessageSeverity.Debug, msg);

        }

        /// <summary>
        /// Trata a expressão do lado esquerdo que foi avaliada ao lado da regra
        /// </summary>
        /// <param name="sender">Objeto sender</param>
        /// <param name="e">Expressão avaliada que causou o evento</param>
        private void Events_LhsExpressionEvaluatedEvent(object? sender, LhsExpressionEventArgs e)
        {
            string msg = string.Format(StringTable.Rbs_RuleSet_Event_LhsExpressionEvaluated, DocFullName, e.Expression.ToString());
            RuntimeHelper.Log(DocFullName, true, MessageSeverity.Debug, msg);
            
        }

        /// <summary>
        /// Trata o evento de regra em disparo
        /// </summary>
        /// <param name="sender">Objeto sender</param>
        /// <param name="e">Regra disparada</param>
        private void Events_RuleFiringEvent(object? sender, AgendaEventArgs e)
        {
            // Rule names are flattened document names, so '_' is turned back into a separator for
            // the log, with the same effect on underscores that DocFullName has.
            string ruleDocName = e.Rule.Name.Replace('_', Path.DirectorySeparatorChar);
            string msg = string.Format(StringTable.Rbs_RuleSet_Event_RuleFiring, ruleDocName, DocFullName);
            RuntimeHelper.Log(ruleDocName, true, MessageSeverity.Debug, msg);
        }

        /// <summary>
        /// Trata o evento de regra disparada
        /// </summary>
        /// <param name="sender">Objeto sender</param>
        /// <param name="e">Regra disparada</param>
        private void Events_RuleFiredEvent(object? sender, AgendaEventArgs e)
        {
            string ruleDocName = e.Rule.Name.Replace('_', Path.DirectorySeparatorChar);
            string msg = string.Format(StringTable.Rbs_RuleSet_Event_RuleFired, ruleDocName, DocFullName);
            RuntimeHelper.Log(ruleDocName, true, MessageSeverity.Debug, msg);
        }

        

        /// <summary>
        /// Returns one object per action type that ReflectionHelper can create, followed by one
        /// object per value row of each enabled fact whose generated type is found.
        /// </summary>
        private List<object> FillFacts(List<Fact> facts, List<Type> actionsType, List<Type> types)
        {
            List<object> objs = new List<object>();
            
            foreach (Type type in actionsType)
            {
                object item = ReflectionHelper.CreateObject(type);
                if (item != null)
                {
                    objs.Add(item);
                }
            }

            foreach (Fact fact in facts)
            {
                // Disabled facts and facts without a generated type of the same name add no
                // objects.
                if (fact.Enabled)
                {
                    // Matched by simple type name; when several types share a name, the first in
                    // _types is used.
                    Type? type = types.FirstOrDefault(t => t.Name == fact.Name);

                    if (type != null)
                    {
                        foreach (List<object> values in fact.GetValues())
                        {
                            // Facts whose Type is "Tag" pass true for that flag, and every object
                            // is created with the flattened rule set name.
                            object? obj = ReflectionHelper.CreateObject(type, values, fact.ColumnInfos, fact.Type == "Tag", true, _docName);
                            objs.Add(obj);
                        }
                    }

                }

            }


            return objs;
        }
    }
}
