// The tests share one PostgreSQL server; each creates its own database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
